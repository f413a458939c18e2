/*
 * A floating space ship: Update sways its model from side to side on a sine wave, a click spins it
 * through a full barrel roll, and OpenWindow and CloseWindow tween a window part between two
 * rotations. The child portal's collider is disabled on wake.
 */
using UnityEngine;
using DG.Tweening;

public class CSSpaceShip : MonoBehaviour
{
    private static Vector3 mWindowOpenRot = new Vector3(55.0f, 0, -150.0f);
    private static Vector3 mWindowClosedRot = new Vector3(55.0f, 0, 0f);
    private static Vector3 mBarrelRoll = new Vector3(0, 0, 360f);

    private Transform mGeom;
    private float mOffset = 0;
    public Transform port;
    public CSSpacePortal portal;
    private const float mAmp = 0.25f;
    private const float mFreq = 1f;

    private const float mWindowAnimTime = 0.4f;

    private Transform mWindow;
    private Quaternion mOrigRot;

    private void Awake()
    {
        mGeom = transform.Find("FooSpaceShuttle_002");
        mOrigRot = mGeom.localRotation;

        port = transform.Find("Port");
        mWindow = mGeom.transform.Find("pSphere8");

        portal = GetComponentInChildren<CSSpacePortal>();
        portal.DisableCollider();

        // A random phase keeps several ships from swaying in step.
        mOffset = Random.Range(0, 2 * Mathf.PI);
    }

    private void Start()
    {

    }

    private void OnClick()
    {
        mGeom.DOLocalRotate(mOrigRot.eulerAngles + mBarrelRoll, 1.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutBack);
    }

    private void Update()
    {
        // x = 0.25·sin(phase + t), so the model drifts ±0.25 units with a period of about 6.3
        // seconds.
        mGeom.localPosition = new Vector3(mAmp * Mathf.Sin(mOffset + Time.time * mFreq), 0, 0);
    }

    public void OpenWindow()
    {
        mWindow.DOLocalRotate(mWindowOpenRot, mWindowAnimTime, RotateMode.Fast).SetEase(Ease.InQuad);
    }

    public void CloseWindow()
    {
        mWindow.DOLocalRotate(mWindowClosedRot, mWindowAnimTime, RotateMode.Fast).SetEase(Ease.OutQuad);
    }
}
