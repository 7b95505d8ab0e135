namespace Core.Sound
{
    public enum AudioGroup
    {
        FX,
        UI,
        Ambient,
    }
}
