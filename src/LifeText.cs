using UnityEngine;
using UnityEngine.UI;

public class LifeText : MonoBehaviour
{
    public Manager.Turn Player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var text = GetComponent<Text>();
        // Read every frame, so health changes show without an event.
        text.text = FindObjectOfType<LifeManager>().GetHealth(Player).ToString();
    }
}
