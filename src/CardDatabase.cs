/*
 * Asset listing the cards that random draws, as in Divination, pick from.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Card Database", menuName = "Database/Card Database", order = 1)]
public class CardDatabase : ScriptableObject
{
    public Card[] Cards;
}
