public enum TypeEvent
{
    Week,
    GemSale,
}
