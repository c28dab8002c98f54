/*
 * Runs the match: it holds the current turn and phase, steps through a fixed phase cycle, deals
 * and draws random cards from the CardDatabase, and broadcasts each change through public delegate
 * fields that hands, the AI and UI subscribe to. Start sets the opening state and launches
 * StartGame, which moves into the player's draw phase and deals five cards to each side. Update
 * watches both health values and switches scene when either reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manager : MonoBehaviour {
    public delegate void PhaseChangedEvent(Phases newPhase);
    public delegate void TurnChangedEvent(Turn newTurn);
    public delegate void CardDrawnEvent(Turn player, Card card);
    public delegate void ForceDiscardEvent(Turn target, int number);

    public enum Phases {
        StartGame,
        DrawPhase,
        MainPhase1,
        BattlePhase,
        MainPhase2,
        EndPhase
    }

    public enum Turn {
        ComputerTurn,
        PlayerTurn
    }

    // Reference to the CardDatabase
    public CardDatabase Cards;

    // Events that get trigger on various game events
    public TurnChangedEvent OnTurnChanged;
    public PhaseChangedEvent OnPhaseChanged;
    public CardDrawnEvent OnCardDrawn;
    public ForceDiscardEvent OnForceDiscard;


    // the sounds
    public AudioClip ChangeTurnSound;
    public AudioClip ClickSound;

    public int turncounter = 0;

    // Private variables for tracking current turn and phase
    private Phases currentPhase;
    private Turn currentTurn;

    public Text currentHealth;
    public static int enemiesdefeated = 0;

    // Setter for the current phase, invokes phase change event
    public Phases CurrentPhase {
        get { return currentPhase; }
        set {
            // The event fires before the field is stored, so a handler that reads CurrentPhase
            // still sees the previous phase.
            if(OnPhaseChanged != null) {
                OnPhaseChanged(value);
            }
            currentPhase = value;
        }
    }


    // Setter for the current turn, invokes a turn change event
    public Turn CurrentTurn {
        get { return currentTurn; }
        set {
            if(OnTurnChanged != null) {
                OnTurnChanged(value);
                // The turn sound only plays when at least one handler is subscribed.
                PlayChangeTurnSound();
            }
            currentTurn = value;
        }
    }

    // Plays the change's turn sounds.
    private void PlayChangeTurnSound()
    {
        GetComponent<AudioSource>().PlayOneShot(ChangeTurnSound);
    }

    // Draw a card from the deck if in the draw phase
    public void DrawCard()
    {
        if (CurrentPhase != Phases.DrawPhase) {
            return;
        }
        // Picks uniformly from the whole database each time, so the same card can be drawn
        // repeatedly.
        var card = Cards.Cards[Random.Range(0, Cards.Cards.Length)];
        Debug.Log("Draw Card Clicked");
        if (OnCardDrawn != null)
        {
            OnCardDrawn(CurrentTurn, card);
        }
        // Drawing ends the draw phase, so a draw immediately moves on to MainPhase1.
        ChangePhase();
    }

    // Initializes the game state at the start
    public void Start()
    {
        CurrentTurn = Turn.PlayerTurn;
        CurrentPhase = Phases.StartGame;
        

        StartCoroutine(StartGame());
        turncounter = 0;
    }

    // Plays a click sound on mouse click
    public void Update() {
        if (Input.GetMouseButtonDown(0))
        {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
        }

        // Check for win/loss
        if (FindObjectOfType<LifeManager>().GetHealth(Turn.PlayerTurn) <= 0)
        {
            SceneManager.LoadScene(2);
        }
        if (FindObjectOfType<LifeManager>().GetHealth(Turn.ComputerTurn) <= 0)
        {
            // The static counter survives the scene reload, so it counts wins across matches.
            enemiesdefeated++;
            SceneManager.LoadScene(1);
        }
    }

    private void Awake()
    {
        int health = FindObjectOfType<LifeManager>().GetHealth(Turn.ComputerTurn);
        // Tops the computer's health up to at least 30, one point per step; from 24 that is six
        // calls.
        while (health < 30)
        {
            FindObjectOfType<LifeManager>().IncreaseHealth(Turn.ComputerTurn, 1);
            health = FindObjectOfType<LifeManager>().GetHealth(Turn.ComputerTurn);
        }
    }

    // Coroutine to simulate the start of the game with a delay
    public IEnumerator StartGame(){
        yield return new WaitForSeconds(0.1f);
        // From StartGame this sets the player's turn and DrawPhase before any cards are dealt.
        ChangePhase();

        for(int i = 0; i < 5; i++)
        {
            var card = Cards.Cards[Random.Range(0, Cards.Cards.Length)];
            if (OnCardDrawn != null) {
                OnCardDrawn(Turn.PlayerTurn, card);
            }
        }
        for (int i = 0; i < 5; i++)
        {
            var card = Cards.Cards[Random.Range(0, Cards.Cards.Length)];
            if (OnCardDrawn != null)
            {
                OnCardDrawn(Turn.ComputerTurn, card);
            }
        }
    }
    // Change the current phase and turn, advancing the game state
    public void ChangePhase(){
        if(CurrentPhase == Phases.StartGame){
            CurrentTurn = Turn.PlayerTurn;
            CurrentPhase = Phases.DrawPhase;
        }
        else if(CurrentPhase == Phases.DrawPhase){
            if (CurrentTurn == Turn.PlayerTurn) {
                // DefaultMana grows only on the player's draw phase, once per full round, and
                // turncounter counts those rounds.
                GetComponent<ManaManager>().DefaultMana += 1;
                turncounter += 1;
            }

            // A side below 14 mana refills to DefaultMana; with 14 or more it keeps its value.
            // With DefaultMana raised to 16 and 9 mana left, the player starts at 16.
            if(GetComponent<ManaManager>().GetMana(CurrentTurn) < 14)
            {
                GetComponent<ManaManager>().ResetMana(CurrentTurn);
            }
            CurrentPhase = Phases.MainPhase1;
        }
        else if(CurrentPhase == Phases.MainPhase1){
            CurrentPhase = Phases.BattlePhase;
        }
        else if(CurrentPhase == Phases.BattlePhase){
            CurrentPhase = Phases.MainPhase2;
        }
        else if(CurrentPhase == Phases.MainPhase2){
            CurrentPhase = Phases.EndPhase;
        }
        else if(CurrentPhase == Phases.EndPhase){
            // Turn is switched before the phase so DrawPhase listeners already see the new side.
            CurrentTurn = CurrentTurn == Turn.PlayerTurn ? Turn.ComputerTurn : Turn.PlayerTurn;
            CurrentPhase = Phases.DrawPhase;
        }
    }
}
