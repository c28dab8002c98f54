using UnityEngine;
using UnityEngine.UI;

public class CardPreview : MonoBehaviour
{
    public void ShowCardPreview(Card card)
    {
        // Setting Card updates the image through the CardProperties setter before the open
        // animation plays.
        GetComponent<CardProperties>().Card = card;
        GetComponent<Animator>().SetTrigger("Open Card Preview");
    }

    public void ClosePreview()
    {
        GetComponent<Animator>().SetTrigger("Close Card Preview");
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
