/*
 * Handles dragging for a card in the hand or on the battlefield. In the hand, the card is lifted
 * to its grandparent while a placeholder holds its slot and follows the pointer's x. OnEndDrag
 * then returns the card to InitialParent, which Battlefield.OnDrop may have changed before calling
 * DoSummon. On the battlefield, dragging instead draws an attack arrow through EventTrigger
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DraggableCard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    RawImage arrowImage;
    /// <summary>
    /// Attacks left this turn. Creature scripts set it to 0 on summon and to 1 during the draw
    /// phase, and each attack takes 1.
    /// </summary>
    public int attacksperturn = 0;

    public Transform InitialParent;
    public Transform placeholderParent;
    public GameObject placeholder;
    private bool dragging;
    public bool InSummonPhase
    {
        // True only on the player's turn during either main phase.
        get
        {
            Manager man = Object.FindObjectOfType<Manager>();
            return man.CurrentTurn == Manager.Turn.PlayerTurn && (man.CurrentPhase == Manager.Phases.MainPhase1 || man.CurrentPhase == Manager.Phases.MainPhase2);
        }
    }

    public bool InBattlefield
    {
        get => transform.parent.tag == "Battlefield";
    }

    public bool HasManaToCast
    {
        // The card's Level acts as its mana cost; DoSummon deducts the same amount.
        get => FindObjectOfType<ManaManager>().GetMana(Manager.Turn.PlayerTurn) >= GetComponent<CardProperties>().Card.Level;
    }

    public bool CanCastNow
    {
        get => Castable && InSummonPhase && HasManaToCast;
    }

    private bool m_castable = true;
    public bool Castable
    {
        get { return m_castable && !InBattlefield; }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Expects the arrow RawImage on the second child and an EventTrigger on this object; the
        // arrow stays hidden until an attack drag.
        arrowImage = gameObject.transform.GetChild(1).GetComponent<RawImage>();
        arrowImage.enabled = false;
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry whileEntry = new EventTrigger.Entry();
        EventTrigger.Entry onEndEntry = new EventTrigger.Entry();

        whileEntry.eventID = EventTriggerType.Drag;
        onEndEntry.eventID = EventTriggerType.EndDrag;

        // Arrow runs on every drag step and once more on drag end. On drag end the mouse button is
        // up, so Arrow takes its release branch and resolves the attack.
        whileEntry.callback.AddListener((data) => { OnDragDelegate((PointerEventData)data); });
        trigger.triggers.Add(whileEntry);
        onEndEntry.callback.AddListener((data) => { OnEndDragDelegate((PointerEventData)data); });
        trigger.triggers.Add(onEndEntry);
    }

    public void OnDragDelegate(PointerEventData data)
    {
        Arrow();
        
    }
    public void OnEndDragDelegate(PointerEventData data)
    {
        Arrow();

    }

    // Update is called once per frame
    void Update()
    {
        CardRotation();
        // && binds tighter than ||, so the outline shows when the card is castable, or when a
        // battlefield monster with an attack left is in the player's battle phase.
        if (CanCastNow || InBattlefield && GetComponent<CardProperties>().Card.Type == Card.CardType.Monster && FindObjectOfType<Manager>().CurrentPhase == Manager.Phases.BattlePhase 
            && attacksperturn > 0 && FindObjectOfType<Manager>().CurrentTurn == Manager.Turn.PlayerTurn)
        {
            transform.GetComponent<Outline>().enabled = true;
        }
        else
        {
            transform.GetComponent<Outline>().enabled = false;
        }
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Battlefield cards do not move. dragging stays false, so OnDrag and OnEndDrag return
        // early.
        if (InBattlefield)
        {
            Debug.Log("In Battlefield");
            return;
        }

        dragging = true;

        // The empty placeholder copies the card's preferred size with no flexible size, so the
        // hand layout keeps the card's gap.
        placeholder = new GameObject();
        placeholder.transform.SetParent(transform.parent);
        LayoutElement le = placeholder.AddComponent<LayoutElement>();
        le.preferredWidth = GetComponent<LayoutElement>().preferredWidth;
        le.preferredHeight = GetComponent<LayoutElement>().preferredHeight;
        le.flexibleHeight = 0;
        le.flexibleWidth = 0;

        placeholder.transform.SetSiblingIndex(transform.GetSiblingIndex());
        InitialParent = transform.parent;
        placeholderParent = InitialParent;

        

        // Moving to the grandparent takes the card out of the hand layout so it can follow the
        // pointer.
        transform.SetParent(transform.parent.parent);

        // With raycast blocking off, the pointer reaches drop zones under the card, such as
        // Battlefield.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }
        

        transform.position = eventData.position;

        if(placeholder.transform.parent != placeholderParent)
        {
            placeholder.transform.SetParent(placeholderParent);
        }

        // The placeholder moves before the first child to the right of the pointer, or to the end
        // if there is none. Example: children sit at x 100 (the placeholder, index 0), 200 and
        // 300, with the pointer at 250. The loop stops at i 2. Since 0 is below 2, the index drops
        // to 1, because taking the placeholder out shifts later children down.
        int newSiblingIndex = placeholderParent.childCount;

        for (int i = 0; i < placeholderParent.childCount; i++)
        {
            if (transform.position.x < placeholderParent.GetChild(i).position.x)
            {

                newSiblingIndex = i;

                if (placeholder.transform.GetSiblingIndex() < newSiblingIndex)
                {
                    newSiblingIndex--;
                }

                break;

            }
        }


        placeholder.transform.SetSiblingIndex(newSiblingIndex);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }
        
        // InitialParent is the hand unless Battlefield.OnDrop replaced it; either way the card
        // takes the placeholder's index.
        transform.SetParent(InitialParent);
        transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());

        GetComponent<CanvasGroup>().blocksRaycasts = true;

        Destroy(placeholder);

        dragging = false;
    }

    public void ShowPreview()
    {
        FindObjectOfType<CardPreview>().ShowCardPreview(GetComponent<CardProperties>().Card);
    }

    void CardRotation()
    {
        // Fans hand cards across 90 degrees. Example: with 3 cards the step is 30 and the start is
        // -45, so indexes 0, 1 and 2 get z rotations of 45, 15 and -15. A lone card or a card
        // outside the hand stands upright.
        if (transform.parent.tag == "Hand" && transform.parent.childCount > 1)
        {
            float baseDeg = 90f;
            float factor = baseDeg / transform.parent.childCount;
            float outerFactor = -1 * (baseDeg / 2f);
            float rotDeg = outerFactor + (transform.GetSiblingIndex() * factor);

            transform.localRotation = Quaternion.Euler(0f, 0f, -rotDeg);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        }
    }

    public void DoSummon()
    {
        CardProperties card = GetComponent<CardProperties>();
        // The side whose turn it is pays. A script prefab, if any, is spawned as this card's
        // child, so its transform.parent is the card.
        Manager.Turn trn = FindObjectOfType<Manager>().CurrentTurn;

        FindObjectOfType<ManaManager>().DeductMana(trn, card.Card.Level);

        if (card.Card.ScriptPrefab != null)
        {
            GameObject scriptInstance = Instantiate(card.Card.ScriptPrefab, transform);
            ScriptedCard script = scriptInstance.GetComponent<ScriptedCard>();
            script.OnCast(trn);
        }
    }

    void Arrow()
    {
        Manager man = FindObjectOfType<Manager>();
        Vector3 initPos = gameObject.transform.position;
        Vector3 curPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);

        // Uses the same attack conditions as the outline in Update; in any other state the arrow
        // is hidden.
        if (InBattlefield && gameObject.GetComponent<CardProperties>().Card.Type == Card.CardType.Monster && man.CurrentPhase == Manager.Phases.BattlePhase && attacksperturn > 0 && man.CurrentTurn == Manager.Turn.PlayerTurn)
        {
            
            if (Input.GetMouseButton(0))//if we're currently dragging
            {
                arrowImage.enabled = true;

                //Get the displacement vector between the current mouse pos and the initial pos (the pos where the drag started)
                Vector3 displacement = curPos - initPos;

                //Set the width of the arrow to the distance between the initial position and the current mouse position
                arrowImage.rectTransform.sizeDelta = new Vector2(displacement.magnitude / arrowImage.canvas.scaleFactor, 50);

                //Set the pivot to the left, so we can rotate the arrow in the right direction
                arrowImage.rectTransform.pivot = new Vector2(0.0f, 0.5f);

                //Set the position to the initial position toa void it bouncing all over the place
                arrowImage.rectTransform.transform.position = initPos;

                // Atan2 gives the pointer's direction in degrees, and the arrow turns around its
                // left pivot. For example, a pointer straight above gives 90.
                float angleRot = Mathf.Atan2(displacement.y, displacement.x) * Mathf.Rad2Deg;
                arrowImage.rectTransform.transform.rotation = Quaternion.Euler(0, 0, angleRot);
            }
            else
            {

                arrowImage.enabled = false;

                // A zero direction makes the raycast test only the point under the mouse; the hit
                // needs a Collider2D tagged ValidTarget.
                Collider2D hitCollider = Physics2D.Raycast(Input.mousePosition, Vector2.zero, Mathf.Infinity).collider;
                if (hitCollider != null && hitCollider.tag == "ValidTarget")
                {
                    // Cultist cards keep their owner on a CultistCreature, other cards on a
                    // Creature. Either way the card's Attack goes to the owner's opponent.
                    if(GetComponent<CardProperties>().Card.Name != "Cultist" )
                    {
                        FindObjectOfType<LifeManager>().DeductHealth(GetComponentInChildren<Creature>().Owner == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, GetComponent<CardProperties>().Card.Attack);
                        attacksperturn -= 1;

                    }
                    else
                    {
                        FindObjectOfType<LifeManager>().DeductHealth(GetComponentInChildren<CultistCreature>().Owner == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, GetComponent<CardProperties>().Card.Attack);
                        attacksperturn -= 1;

                    }
                }
                else
                {
                    Debug.Log("not a valid target");
                }
            }

        }
        else
        {
            arrowImage.enabled = false;
        }
    }
}
