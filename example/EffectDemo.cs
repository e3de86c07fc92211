// placeholder until issue 8: the effect demo.
public static class EffectDemo
{
    public static void Run()
    {
    }
}
