/*
 * Builds a column of NGUI indicator buttons, one per child of a UIGrid, and shows the button of
 * the centred child with the selected sprite. The buttons are rebuilt each time the grid
 * repositions, and clicking one centres the scroll view on the matching child through
 * UICenterOnChild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSScrollIndicator : MonoBehaviour {
    private const string mNormalSprite = "ScrollIndicatorNormal";
    private const string mSelectedSprite = "ScrollIndicatorSelected";
    private const float spriteHeight = 16f;
    private const float spritePad = 0f;

    public GameObject ButtonPrefab;
    public UIGrid grid;
    public UICenterOnChild centerOnChild;
    public UIScrollView scrollView;

    private List<UIButton> mButtons = new List<UIButton>();

    private void Start() {
        grid.onReposition += OnReposition;
        centerOnChild.onCenter += OnCenter;

        CreateButtons();
    }

    /// <summary>
    /// Destroys the old buttons and creates one per grid child, stacked downward from the top. With
    /// one child or none, no buttons are made.
    /// </summary>
    private void CreateButtons() {
        foreach (var button in mButtons) {
            Destroy(button.gameObject);
        }

        mButtons.Clear();

        List<Transform> childList = grid.GetChildList();
        int count = childList.Count;

        if (count <= 1)
            return;

        // With 3 children totalSize is 48, so the buttons sit at y 24, 8 and -8.
        float totalSize = (count * spriteHeight) + ((count - 1) * spritePad);

        for (int i = 0; i < count; i++) {
            GameObject g = NGUITools.AddChild(gameObject, ButtonPrefab);
            var button = g.GetComponent<UIButton>();
            mButtons.Add(button);

            // The loop index is bound as the delegate's parameter, so OnButtonClick receives that
            // child's position.
            EventDelegate eventDelegate = new EventDelegate(this, "OnButtonClick");
            eventDelegate.parameters[0].value = i;
            EventDelegate.Set(button.onClick, eventDelegate);

            // centered by default. We'll set an offset here
            g.transform.localPosition = new Vector3(0, (totalSize * 0.5f) - (spriteHeight * i), 0);
        }

        // Marks the current centre right away instead of waiting for the next centring.
        OnCenter(centerOnChild.centeredObject);
    }

    private void OnButtonClick(int index) {
        Transform nextObject = grid.GetChildList()[index];
        centerOnChild.CenterOn(nextObject);
    }

    private void OnCenter(GameObject centeredObject) {
        if (centeredObject == null)
            return;

        // A child not in the list gives -1, leaving every button with the normal sprite.
        int index = grid.GetChildList().IndexOf(centeredObject.transform);

        for (int i = 0; i < mButtons.Count; i++) {
            mButtons[i].normalSprite = i == index ? mSelectedSprite : mNormalSprite;
        }

    }

    private void OnReposition() {
        CreateButtons();
    }
}
