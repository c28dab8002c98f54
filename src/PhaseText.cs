/*
 * Shows the current phase name on the player's turn and a fixed message otherwise, using turn and
 * phase values cached from the Manager's events.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhaseText : MonoBehaviour
{
    public Text TextTarget;

    Manager.Phases m_CurrentPhase;
    Manager.Turn m_CurrentTurn;

    void OnTurnChanged(Manager.Turn newTurn)
    {
        m_CurrentTurn = newTurn;
    }

    void OnPhaseChanged(Manager.Phases newPhase)
    {
        m_CurrentPhase = newPhase;
    }

    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<Manager>().OnTurnChanged += OnTurnChanged;
        FindObjectOfType<Manager>().OnPhaseChanged += OnPhaseChanged;
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame, so the label follows the cached values without its own change
        // handling.
        if (m_CurrentTurn != Manager.Turn.PlayerTurn)
        {
            TextTarget.text = "Not Your Turn";
            return;
        }
        TextTarget.text = m_CurrentPhase.ToString();
    }
}
