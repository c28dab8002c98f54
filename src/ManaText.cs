using UnityEngine;
using UnityEngine.UI;

public class ManaText : MonoBehaviour
{
    public Manager.Turn Player;

    // Update is called once per frame
    void Update()
    {
        var text = GetComponent<Text>();
        // Polled every frame, so casts and refills show immediately.
        text.text = FindObjectOfType<ManaManager>().GetMana(Player).ToString();
    }
}
