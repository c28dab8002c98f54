/*
 * Card definition asset. It holds stats, artwork and an optional script prefab; DraggableCard
 * spawns that prefab when the card is summoned and charges Level as its mana cost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Card", menuName = "Database/Card", order = 1)]
public class Card : ScriptableObject
{
    public string Name;
    public CardType Type;
    public CardRarity Rarity;
    public CardClass Class;
    public int Attack;
    public int Defence;
    public int Level;

    public Sprite CardImage;

    public GameObject ScriptPrefab;

    public enum CardType { Monster, Spell, Energy}
    public enum CardRarity { Standard, Legendary }
    public enum CardClass { Generic, Fire, Water, Earth}
}
