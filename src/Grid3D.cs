using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Class for rendering the grids around a level.
/// </summary>
public class Grid3D : MonoBehaviour
{
    private const float mGridSize = 1.0f;
    private const float mLineWidth = 2f;
    private VectorLine mVectorLine;
    private Color mLineColor = new Color(0.4f, 0.4f, 0.8f, 0.4f);

    // Use this for initialization
    void Start()
    {
        // Get the bounds so that we can navigate through the map
        var minBounds = FSInteractionController.GridBounds.min;
        // Extends the far corner by one cell in x and y so the last row and column are closed; z
        // is unchanged.
        var maxBounds = FSInteractionController.GridBounds.max + new Vector3(mGridSize, mGridSize, 0.0f);

        mVectorLine = new VectorLine("grid", new List<Vector3>(), null, mLineWidth);
        mVectorLine.color = mLineColor;

        // Loop through and draw grid. Y-up lines
        for (float currentMapY = minBounds.y; currentMapY <= maxBounds.y; currentMapY += mGridSize)
        {
            // Points are added in pairs, each pair drawn as one segment. E.g. y bounds 0..3 become
            // 0..4, giving 5 lines and 10 points.
            mVectorLine.points3.Add(new Vector3(minBounds.x, currentMapY, minBounds.z));
            mVectorLine.points3.Add(new Vector3(maxBounds.x, currentMapY, maxBounds.z));
        }

        // Loop through and draw grid. X-up lines
        for (float currentMapX = minBounds.x; currentMapX <= maxBounds.x; currentMapX += mGridSize)
        {
            mVectorLine.points3.Add(new Vector3(currentMapX, minBounds.y, minBounds.z));
            mVectorLine.points3.Add(new Vector3(currentMapX, maxBounds.y, maxBounds.z));
        }

        // Set the transform to make sure that we scale with the outer grid bounds.
        mVectorLine.drawTransform = transform;
        // Puts the shared 3D line canvas on the GameRoot layer.
        VectorLine.canvas3D.gameObject.layer = LayerMask.NameToLayer("GameRoot");
        VectorLine.SetCamera3D(Camera.main);
        // Keeps the line redrawn each frame, so it follows drawTransform.
        mVectorLine.Draw3DAuto();
        mVectorLine.Draw3D();
    }

    void OnDestroy()
    {
        // Frees the line's mesh and object along with this component.
        VectorLine.Destroy(ref mVectorLine);
        mVectorLine = null;
    }
}
