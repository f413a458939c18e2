/// <summary>
/// Level editor mode. Move is first, so the editor starts in Move.
/// </summary>
public enum StudioEditorState
{
    Move = 0,
    Draw,
    Erase,
    Play,
}
