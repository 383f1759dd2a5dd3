/*
 * Serializable pair of a keyword and an integer symbol.
 */
using UnityEngine;

[System.Serializable]
public class BonusGameData : System.Object
{
    [SerializeField]
    public string Keyword;
    [SerializeField]
    public int Symbol;
}
