/*
 * Chapter 2 level that, when no program is stored, shows a drag hint from the BuildCrate tile in
 * the Foo-specific grid to the editor's tutorial target.
 */
using UnityEngine;

public class Level2_1Scene : Chapter2Base
{
    protected override void Start()
    {
        hasTutorial = true;
        bool hasStoredProgram = HasStoredProgram();
        base.Start();
        if (!hasStoredProgram)
        {
            DragCrateTutorial();
        }
    }

    private void DragCrateTutorial()
    {
        GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("FooSpecificGrid/Tile_BuildCrate").gameObject;
        GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
        // Zero offset starts the drag at the tile's own position, unlike the small corner offset
        // used by other tile tutorials.
        Vector3 startOffset = new Vector3(0, 0, 0);
        CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "TileDroppedEvent");
    }
}
