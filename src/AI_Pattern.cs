/// <summary>
/// Pairs a delay value with a block value for one AI pattern.
/// </summary>
public struct AI_Pattern
{
    public float decreaseDelay;
    public float destroyBlockValue;

    public AI_Pattern(float delay, float value)
    {
        this.decreaseDelay = delay;
        this.destroyBlockValue = value;
    }
}
