/*
 * Level popup marking itself public, so PlayCallback passes true.
 */
using UnityEngine;

public class FSPublicLevelDetailPopup : FSLevelDetailPopupBase {

    public override void Awake()
    {
        base.Awake();
        mIsPublic = true;
    }

}
