namespace DalveRa
{
    /// <summary>
    /// The kind of double ("risk") game a slot plays after a win: red or black, or beating the
    /// dealer's card with one of four (FiveCardsRiskController).
    /// </summary>
    public enum RiskType
    {
        RED_BLACK,
        FIVE_CARDS
    }
}
