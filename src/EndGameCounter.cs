using UnityEngine;
using UnityEngine.UI;

public class EndGameCounter : MonoBehaviour
{
    public Text GameoverText;

    // Start is called before the first frame update
    void Start()
    {
        // The count is static, so it keeps its value across scene loads.
        GameoverText.text = "You defeated " + Manager.enemiesdefeated + " enemies";
    }

}
