/*
 * Runs a sequence of child commands only when a condition on the triggering event holds.
 * StartExecution evaluates TestCondition once and broadcasts the result under a message name
 * unique to the model. On a false result it starts FalseExecute, which marks the command done
 * after 0.8 s. Execute, IsDone and GetPercentDone defer to the sequence base when the condition
 * held. Otherwise they use mIsDone and report zero progress. FinishExecution broadcasts the
 * matching hide message.
 */
using UnityEngine;
using System.Collections;

public class CSConditionalController : CSSequenceController
{
    bool mIsDone;
    bool mConditionResult = true;
    const float mFalseTime = 0.8f;

    public CSConditionalController(CSConditionalModel model,
                                   CSScriptableView view,
                                   CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
    }

    /// <summary>
    /// Every category except Eat needs a context target, and a missing target makes the result
    /// false. The model's parameterIndex selects the compared value from the CSParameterChoices
    /// tables.
    /// </summary>
    private bool TestCondition()
    {
        CSConditionalModel conditionalModel = mModel as CSConditionalModel;
        if (conditionalModel.categoryType != CSConditionalCategoryType.ConditionalEat &&
            eventLinkController.context.target == null)
        {
            return false;
        }
        switch(conditionalModel.categoryType)
        {
            case CSConditionalCategoryType.ConditionalScriptable:
                CSScriptableType targetScriptableType = eventLinkController.context.target.scriptableType;
                bool hasTargetType = targetScriptableType == CSParameterChoices.ConditionalScriptableChoices[conditionalModel.parameterIndex].Key;
                if (hasTargetType)
                {
                    return true;
                }

                // handle "Foo" option
                if (CSParameterChoices.ConditionalScriptableChoices[conditionalModel.parameterIndex].Key == CSScriptableType.AnyFoo)
                {
                    // AnyFoo matches when the target's type value, cast to CSFooType, is a defined
                    // CSFooType member and is not Glitch.
                    bool isFoo = System.Enum.IsDefined(typeof(CSFooType), (CSFooType)targetScriptableType);
                    bool isGlitch = targetScriptableType == CSScriptableType.Glitch;
                    // glitches don't play keepaway
                    return isFoo && isGlitch == false;
                }
                return false;
            case CSConditionalCategoryType.ConditionalBumpDirection:
                Vector3 direction = eventLinkController.context.direction;

                Vector3 queryDirection = CSParameterChoices.ConditionalBumpDirectionChoices[conditionalModel.parameterIndex].Key;
                float x = direction.x;
                float y = direction.y;
                
                // The axis with the larger magnitude decides the direction. Example: (0.3, -0.8)
                // has the larger |y| and y ≤ 0, so it counts as down. Ties, including a zero
                // vector, take the vertical branch.
                if(System.Math.Abs(x) > System.Math.Abs(y))
                {
                    // Right/left
                    if(x > 0)
                    {
                        // "right" case- less than either type of epsilon might break this
                        return queryDirection == Vector3.right;
                    }
            
                    return queryDirection == Vector3.left;
                }
                else
                {
                    // Up/down
                    if(y > 0)
                    {
                        return queryDirection == Vector3.up;
                    }
        
                    return queryDirection == Vector3.down;
                }

            case CSConditionalCategoryType.ConditionalEat:
                // Eat is true only when the scene is a Chapter5Base with a food order, the event's
                // sender is that scene's first customer, and the chosen parameter's enum name
                // equals the order string.
                string parameter = CSParameterChoices.ConditionalEatChoices[conditionalModel.parameterIndex].Key.ToString();

                Chapter5Base chapter5 = CSFacade.Global.processor.scene as Chapter5Base;
                if (chapter5 != null)
                {
                    string foodOrder = chapter5.GetFoodOrder();
                    if (foodOrder != null)
                    {
                        if (eventLinkController.context.sender != null)
                        {
                            GameObject firstCustomer = chapter5.GetFirstCustomer();
                            if (firstCustomer != null)
                            {
                                GameObject sender = eventLinkController.context.sender.view.gameObject;
                                if (firstCustomer == sender)
                                {
                                    return parameter == foodOrder;
                                }
                            }
                        }
                    }

                    return false;
                }

                return false;
        }
        return false;
    }

    public override void StartExecution()
    {
        // mIsDone is lowered first, so a true left by an earlier false run cannot end this run
        // early.
        mIsDone = false;

        base.StartExecution();

        mConditionResult = TestCondition();
        // The broadcast goes out before any child runs, so listeners see the result at the start.
        Messenger.Broadcast<bool>("ShowConditionalState-" + mModel.id, mConditionResult);

        if (!mConditionResult)
        {
            // stick around for false states so cue has a chance to highlight in vz
            mScriptableView.StartCoroutine(FalseExecute());
        }
    }

    public override void FinishExecution()
    {
        Messenger.Broadcast("HideConditionalState-" + mModel.id);

        base.FinishExecution();
    }

    public override void Execute()
    {
        // Children execute only when the condition held.
        if(mConditionResult)
            base.Execute();
    }

    IEnumerator FalseExecute()
    {
        yield return new WaitForSeconds(mFalseTime);
        mIsDone = true;
    }

    public override bool IsDone()
    {
        if(mConditionResult)
            return base.IsDone();

        return mIsDone;
    }

    public override float GetPercentDone()
    {
        if(mConditionResult)
            return base.GetPercentDone();
        
        return 0;
    }
}
