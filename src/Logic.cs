/// <summary>
/// Game state shared by the scripts; static, so it survives scene loads.
/// </summary>
public static class Logic
{
    public static bool IsEnd;
    public static bool isPause;
    public static bool ToLevel;
    public static bool INTRO;
    public static bool isIdle;
    public static bool isSlow;
    public static int mapIndex;
}
