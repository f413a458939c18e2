/*
 * First-level tutorial: when no program is stored, Start shows a drag of the walk tile into the
 * code editor, and the first tile drop then triggers a tap hint on the Foo.
 */
using UnityEngine;

public class Level1Scene : Chapter1Base
{
    protected override void Start()
    {
        hasTutorial = true;
        // Read before base.Start runs, and decides whether the tutorial chain is set up at all.
        bool hasStoredProgram = HasStoredProgram();
        base.Start();
        if (!hasStoredProgram)
        {
            DragTileTutorial();
            Messenger.AddListener("TileDroppedEvent", TapFooTutorial);
        }
    }

    private void DragTileTutorial()
    {
        GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find("Scroll View/Grid/Tile_Walk").gameObject;
        GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
        Vector3 startOffset = new Vector3(0.05f, -0.05f, 0);
        CSDragTutorial.Drag(startTarget, startOffset, endTarget, Vector3.zero, "TileDroppedEvent");
    }

    /// <summary>
    /// Removes itself before showing the hint, so the tap hint appears only on the first tile drop.
    /// </summary>
    private void TapFooTutorial()
    {
        Messenger.RemoveListener("TileDroppedEvent", TapFooTutorial);
        CSFooController fooController = GetComponentInChildren<CSFooController>();
        CSDragTutorial.TapWorld(fooController.gameObject, Vector3.zero, "HandleTapEvent");
    }

    protected override void ExecutionCompleted()
    {
        base.ExecutionCompleted();
    }
}
