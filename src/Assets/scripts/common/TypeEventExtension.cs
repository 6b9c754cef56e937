/// <summary>
/// Maps a TypeEvent to an index: GemSale gives 2, and Week or any other value gives 0.
/// </summary>
public static class TypeEventExtension
{
    public static int ToIndex(this TypeEvent enum_)
    {
        switch (enum_)
        {
            default:
            case TypeEvent.Week:
                return 0;

            case TypeEvent.GemSale:
                return 2;
        }
    }
}
