/*
 * Three named GUI render stages, valued 0, 1 and 2 by default.
 */
namespace Engine.GUI
{
    public enum RenderStage
    {
        PreMWin,
        PostMWin,
        PostMWinPopups,
    }
}
