/*
 * Takes one health point from the object tagged Player when it is not invincible and broadcasts
 * the damage. It then plays a blink and knockback during a period of invincibility. StartExecution
 * runs DoDamage on the view. mIsDamaging, which IsDone reads, is true only while that knockback is
 * under way. With no player, or an already invincible one, nothing changes and IsDone stays true.
 */
using UnityEngine;
using System.Collections;

public class CSDamageController : CSCommandController
{
    CSDamageModel mModel;
    bool mIsDamaging;

    public CSDamageController(CSDamageModel model,
                              CSScriptableView view,
                              CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        mModel = model;
    }

    public override CSExecutableModel model
    {
        get
        {
            return mModel;
        }
    }

	private IEnumerator DoDamage()
    {
		GameObject playerGO = GameObject.FindWithTag("Player");

        if (playerGO != null)
        {
            CSFooController playerController = playerGO.GetComponent<CSFooController>();
            if (playerController.isInvincible == false) {
                mIsDamaging = true;
                
                int newHealth = playerController.ModifyHealth(-1);
                
                // Health at zero or below calls Death(true), but the knockback below still runs.
                if( newHealth <= 0 ) {
                    playerController.Death( true );
                }
                Messenger.Broadcast<int>(CSFacade.PlayerDamageNotification, 1);
                
                CSScriptableView playerView = playerGO.GetComponent<CSScriptableView>();
                CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Damage);
                // Invincibility makes any further damage commands skip the player until the
                // knockback ends.
                playerController.isInvincible = true;
                playerView.DoBlink ();
                
                if (playerView.animator != null)
                {
                    playerView.animator.SetTrigger("jump");
                }
                
                // The timing runs 4/30 s (≈0.13 s) to an upward velocity change of 5, then 0.08 s
                // to a push of 5 along -X, then 2 s before invincibility ends. The total is about
                // 2.21 s.
                yield return new WaitForSeconds(4 / 30.0f);
                
                playerGO.GetComponent<Rigidbody>().AddForce(playerGO.transform.up * 5, ForceMode.VelocityChange);
                yield return new WaitForSeconds(0.08f);
                
                Vector3 jumpVector = new Vector3(-1.0f, 0.0f, 0.0f);
                playerGO.GetComponent<Rigidbody>().AddForce(jumpVector * 5, ForceMode.VelocityChange);
                yield return new WaitForSeconds(60 / 30.0f);
                
                playerController.isInvincible = false;
                mIsDamaging = false;
            }
        }
    }

    public override void StartExecution()
    {
        base.StartExecution();
	    // Unity runs a coroutine up to its first yield inside StartCoroutine, so mIsDamaging is
	    // already set when StartExecution returns.
	    mScriptableView.StartCoroutine(DoDamage());
    }

    public override void Reset()
    {
        base.Reset();

        mIsDamaging = false;
    }

    public override bool IsDone()
    {
        return mIsDamaging == false;
    }
}
