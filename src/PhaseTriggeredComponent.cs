/*
 * Shows its GameObject only while both the chosen phase and turn are current, re-checking both
 * flags on each turn or phase event.
 */
using UnityEngine;

public class PhaseTriggeredComponent : MonoBehaviour
{
    public Manager.Phases Phase;
    public Manager.Turn Turn = Manager.Turn.PlayerTurn;
    public bool DeactivateOnSpawn = true; // Hide when not in Phase
    bool m_PhaseMet;
    bool m_TurnMet;
    Manager m_Manager;

    /// <summary>
    /// These handlers are delegate calls, so they still run while the object is inactive, which is
    /// how it becomes active again.
    /// </summary>
    void OnTurnChanged(Manager.Turn turn)
    {
        m_TurnMet = turn == Turn;
        if (m_PhaseMet && m_TurnMet)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnPhaseChanged(Manager.Phases phase)
    {
        m_PhaseMet = phase == Phase;
        if (m_PhaseMet && m_TurnMet)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<Manager>().OnTurnChanged += OnTurnChanged;
        FindObjectOfType<Manager>().OnPhaseChanged += OnPhaseChanged;

        // Both flags start false, so a hidden object stays hidden until events make them match.
        if (DeactivateOnSpawn)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
