/*
 * Runs a kitchen mission. Start spawns one customer per entry in customerOrdersThisRound, resolves
 * RandomFood entries into concrete dishes, fills the intro dialog and blackboard, and shows only
 * the appliances those dishes need. A Chef Tap event opens the kitchen, and DOTween moves walk the
 * queue into line; the customer who reaches the front gets their ticket image and thinking
 * animation, plus a repeating shout when useShout is set. OnFoodServed checks the served recipe
 * against the front order, gives a breadcrumb tip for a correct dish, and pops the parallel
 * ticket, order and customer lists together so their front entries stay aligned. CustomerLeaveRoom
 * walks each served customer off screen and calls RemoveCustomer, which after the last customer
 * either fails the level or sends a queue-cleared event, depending on GetNumStars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Chapter5Base : MissionSceneController
{
    /// <summary>
    /// Each member's name is also a prefab name under Resources/Foos, because ChooseCustomers loads
    /// customers with ToString(), so renaming a member changes which prefab is loaded.
    /// </summary>
    public enum FooCustomerTypes
    {
        FooPolice,
        FooConstruction,
        FooDoctor,
        FooNinja,
        FooAstronaut,
        FooGlitch
    }

    public override int chapter
    {
        get { return 5; }
    }

    /// <summary>
    /// ChooseCustomers draws a random entry from this pool for each customer, with repeats allowed;
    /// if the array is empty, no customers are spawned.
    /// </summary>
    public FooCustomerTypes[] customerTypes;
    public bool shouldPlayCutscene;

    public Transform queueStartPosition;
    public CSKitchenApplianceView[] appliances;
    /// <summary>
    /// Listed in the intro dialog, and the pool that RandomFood orders are resolved from.
    /// </summary>
    public List<CSRecipeType.FoodNames> availableFoodThisRound;
    /// <summary>
    /// Draw bag for GetRandomFood; entries are removed as they are picked and the bag is refilled
    /// when empty, so each dish comes up once before any dish repeats.
    /// </summary>
    private List<CSRecipeType.FoodNames> availableFoodThisRoundCopy;
    /// <summary>
    /// Consumed from the front: index 0 is always the order of the customer at mCustomersQueue[0]
    /// and of the ticket at customerOrderTickets[0], and all three lists are popped together.
    /// </summary>
    [Tooltip("All of the customer orders for the round. This will also set max customers.")]
    public List<CSRecipeType.FoodNames> customerOrdersThisRound;
    public CSKitchenIntroDialogUI introDialog;
    public CSKitchenBlackboardUI blackboard;
    /// <summary>
    /// When true, GetFirstCustomer returns a customer only while it stands exactly on
    /// queueStartPosition, and the front customer shouts every 15 seconds.
    /// </summary>
    public bool useShout;
    public GameObject customerOrderPrefab;
    public GameObject garbageOrderPrefab;
    public CSPigView pigView;
    private List<CSKitchenCustomerOrderTicket> customerOrderTickets;


    protected KitchenMissionOpeningCutscene cutscene;
    protected bool mShouldDoTutorial = false;

    private List<GameObject> mCustomersQueue;
    private bool mIsKitchenOpen;
    /// <summary>
    /// Last customer spawned; RemoveCustomer compares against it to detect the end of the round and
    /// then clears it, so the end-of-round handling runs once.
    /// </summary>
    private GameObject lastCustomer;

    private CSKitchenRecipeModel recipeModel;
    private GameObject fooChef;

    /// <summary>
    /// Used as the x end offset when DragThrowTutorial drops the throw tile.
    /// </summary>
    protected static float TutorialTileOffset = 0.175f;

    // Statistics for scoring.
    private float mTotalCustomers;
    /// <summary>
    /// Kept as floats so GetNumStars divides without integer truncation; 3 correct out of 4 gives
    /// 75, not 0.
    /// </summary>
    private float mTotalCorrectOrders;

    /// <summary>
    /// Seconds the chef's confused animation plays before the fail sound in LevelFailed.
    /// </summary>
    protected float levelFailedWaitTime = 1;

    public bool isKitchenOpen
    {
        get { return mIsKitchenOpen; }
    }

    /// <summary>
    /// Creates the lists here so they exist before Start spawns customers; the recipe model must
    /// sit on the same GameObject.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        mIsKitchenOpen = false;
        customerOrderTickets = new List<CSKitchenCustomerOrderTicket>();
        mCustomersQueue = new List<GameObject>();
        recipeModel = gameObject.GetComponent<CSKitchenRecipeModel>();
    }

    protected override void OnMissionComplete()
    {
    }

    /// <summary>
    /// Percent correct earns 2 stars at 75 or more and 1 from 50 to below 75; at 50 or more an
    /// under-par mission adds 1, and a running-code change takes 1 away. With 3 of 4 correct, the
    /// percentage is 75, giving 2 stars, 3 if under par, and 2 again if hasRunningCodeChanged. With
    /// 1 of 4 correct it is 25, giving 0 stars.
    /// </summary>
    public override int GetNumStars()
    {
        int numStars = 0;

        float percentCorrect = (mTotalCorrectOrders/mTotalCustomers)*100;

        if (percentCorrect >= 75)
        {
            numStars += 2;
        }
        else if (percentCorrect >= 50 && percentCorrect < 75)
        {
            numStars += 1;
        }

        // The par bonus needs at least half the orders right, so a fast run with mostly wrong
        // dishes gets nothing for speed.
        if (percentCorrect >= 50)
        {
            MissionFacade missionFacade = (MissionFacade)CSFacade.Global;
            if (missionFacade != null)
            {
                CSMissionController missionController = missionFacade.missionController;
                if (missionController != null && missionController.IsMissionCompletedUnderPar())
                {
                    numStars += 1;
                }
            }
        }

        // This can take the total to -1 before the clamp below.
        if (hasRunningCodeChanged)
        {
            numStars -= 1;
        }

        // Never below zero; zero stars sends RemoveCustomer to the LevelFailed branch.
        numStars = System.Math.Max(0, numStars);

        return numStars;
    }

    /// <summary>
    /// Subscribed in Start. Only a chef tap while the kitchen is closed opens it, and the listener
    /// then unsubscribes, so later taps do nothing here.
    /// </summary>
    protected void OnEventExecuted(CSScriptableType scriptableType, CSEventType eventType, bool handled)
    {
        if (scriptableType == CSScriptableType.Chef && eventType == CSEventType.Tap && !mIsKitchenOpen)
        {
            OpenKitchen();
            Messenger.RemoveListener<CSScriptableType, CSEventType, bool>(CSFacade.EventExecutedNotification, OnEventExecuted);
        }
    }

    /// <summary>
    /// Opens the chef's script in the code editor. It is the end-of-cutscene callback, or is called
    /// directly when no cutscene plays. Relies on Start having found fooChef.
    /// </summary>
    protected virtual void CameraSequenceCallback()
    {
        CSEditorController editorController = CSFacade.Global.editorController;
        CSFooView fooView = fooChef.GetComponent<CSFooView>();
        editorController.EditScriptable(fooView);
    }

    private void PlayCutscene()
    {
        cutscene.StartCameraSequence(CameraSequenceCallback);
    }

    // called by the LevelIntro panel
    public void OnLevelIntroPlayClicked()
    {
        // With a cutscene, the editor opens only when the camera sequence finishes; without one,
        // it opens at once.
        if (shouldPlayCutscene)
        {
            PlayCutscene();
        }
        else
        {
            CameraSequenceCallback();
        }
        introDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns to the pre-play state: closes the kitchen, shows the intro dialog again and stops
    /// any running cutscene.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        mIsKitchenOpen = false;
        introDialog.gameObject.SetActive(true);

        cutscene.StopCutscene();
    }

    /// <summary>
    /// One second after Start, sets the available breadcrumb count to the number of orders,
    /// matching the one tip spawned for each correct order.
    /// </summary>
    private IEnumerator SetCoinsAvailable()
    {
        yield return new WaitForSeconds(1);

        MissionFacade missionFacade = (MissionFacade)CSFacade.Global;
        CSMissionController missionController = missionFacade.missionController;
        missionController.breadcrumbsAvailable = customerOrdersThisRound.Count;
    }

    /// <summary>
    /// Spans x from -3.5 to 3.5 with no height or depth; the cutscene's camStartX of -3.5 in Start
    /// sits on its left edge.
    /// </summary>
    protected override Bounds GetClampBounds()
    {
        Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 size = new Vector3(7.0f, 0.0f, 0.0f);
        return new Bounds(center, size);
    }

    /// <summary>
    /// Order matters: the draw bag must be copied before ChooseCustomersAndSetOrders calls
    /// GetRandomFood, and appliances are hidden only after RandomFood entries have been replaced by
    /// real dishes.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        shouldDoStarOverride = true;

        availableFoodThisRoundCopy = new List<CSRecipeType.FoodNames>(availableFoodThisRound);

        mTotalCorrectOrders = 0;
        // Taken before any order is consumed, so it stays the star denominator for the whole
        // round.
        mTotalCustomers = customerOrdersThisRound.Count;

        Messenger.AddListener<CSScriptableType, CSEventType, bool>(CSFacade.EventExecutedNotification, OnEventExecuted);

        // Requires a scene object named exactly "FooChef"; the cutscene callback, LevelFailed and
        // RemoveCustomer all use it.
        fooChef = GameObject.Find("FooChef");

        // Cutscene
        CSFooModel fooModel = fooChef.GetComponent<CSFooModel>();
        fooModel.isBoredAllowed = false;

        // The camera starts at x -3.5 when the cutscene plays and centered otherwise.
        float camStartX = shouldPlayCutscene ? -3.5f : 0.0f;

        Camera.main.transform.position = new Vector3(camStartX, 5.4f, -15.64f);
        Camera.main.transform.localRotation = Quaternion.Euler(18.34f, 0, 0);
        Camera.main.fieldOfView = 19f;

        // Disable centering on selected script (otherwise cutscene will break)
        GameObject cameraParent = GameObject.Find("CameraParent");
        cameraParent.GetComponent<CenterOnSelected>().enabled = false;

        cutscene = gameObject.GetComponent<KitchenMissionOpeningCutscene>();
        if (shouldPlayCutscene)
        {
            // Puts the camera state machine into its cutscene state only when a cutscene will
            // play.
            Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;
        }

        introDialog.gameObject.SetActive(true);

        ChooseCustomersAndSetOrders();
        // Must run after ChooseCustomersAndSetOrders so every order maps to a real recipe whose
        // appliance can be looked up.
        HideAppliancesNotInuse();

        StartCoroutine(SetCoinsAvailable());
    }

    /// <summary>
    /// Hides every appliance, then for each order enables the first appliance whose type matches
    /// the recipe's applianceRequired. Duplicate orders just re-enable the same appliance, and
    /// appliances no order needs stay hidden.
    /// </summary>
    private void HideAppliancesNotInuse()
    {
        foreach (CSKitchenApplianceView appliance in appliances)
        {
            appliance.gameObject.SetActive(false);
        }

        foreach (CSRecipeType.FoodNames foodName in customerOrdersThisRound)
        {
            CSRecipeType recipe = GetRecipeByRecipeName(foodName);
            foreach (CSKitchenApplianceView appliance in appliances)
            {
                if (appliance.applianceType == recipe.applianceRequired)
                {
                    appliance.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks and removes a random entry from the bag. With [A, B, C], three calls return each dish
    /// once in random order, and the third call refills the bag for the next cycle.
    /// </summary>
    private CSRecipeType.FoodNames GetRandomFood()
    {
        int rand = UnityEngine.Random.Range(0, availableFoodThisRoundCopy.Count);
        CSRecipeType.FoodNames food = availableFoodThisRoundCopy[rand];
        availableFoodThisRoundCopy.RemoveAt(rand);
        if (availableFoodThisRoundCopy.Count == 0)
        {
            availableFoodThisRoundCopy = new List<CSRecipeType.FoodNames>(availableFoodThisRound);
        }
        return food;
    }

    /// <summary>
    /// Spawns the customers, then gives the intro dialog the full menu and the order list;
    /// SetCustomers is called before the RandomFood entries below are replaced.
    /// </summary>
    private void ChooseCustomersAndSetOrders()
    {
        ChooseCustomers();

        List<CSRecipeType> recipes = new List<CSRecipeType>();
        foreach (CSRecipeType.FoodNames foodName in availableFoodThisRound)
        {
            recipes.Add(recipeModel.GetRecipeByFoodName(foodName));
        }
        introDialog.SetFoodOrders(recipes);
        introDialog.SetCustomers(customerOrdersThisRound);

        List<string> foodImageNames = new List<string>();
        // Replaces each RandomFood entry in place, so later order checks in GetThrowTarget and
        // OnFoodServed compare against concrete dishes.
        for (int i = 0, len = customerOrdersThisRound.Count; i < len; i++)
        {
            CSRecipeType.FoodNames value = customerOrdersThisRound[i];
            if (value == CSRecipeType.FoodNames.RandomFood)
            {
                customerOrdersThisRound[i] = GetRandomFood();
            }
            CSRecipeType recipe = GetRecipeByRecipeName(customerOrdersThisRound[i]);
            string foodImageName = recipe.spriteName;
            foodImageNames.Add(foodImageName);
        }

        blackboard.SetFoodOrders(foodImageNames);
    }

    /// <summary>
    /// Called by name through InvokeRepeating, so renaming it breaks the repeat. It shouts only
    /// when a front customer is in place and the program has finished running, then shows the shout
    /// bubble and dispatches a shout event from that customer's controller.
    /// </summary>
    public void MakeCustomerShout()
    {
        GameObject customer = GetFirstCustomer();
        if (customer && isExecutionCompleted())
        {
            CSFooView fooView = customer.GetComponent<CSFooView>();
            fooView.DisplayShout(0);
            CSShoutEventModel model = new CSShoutEventModel(0);
            model.objectShouting = customer;
            CSFacade.Global.processor.dispatchEvent(fooView.controller, model);
        }
    }

    /// <summary>
    /// The correct target sits 0.5 above the queue start and the incorrect one is shifted 0.5 in x
    /// and lower. The incorrect target is returned when no customer is ready, the recipe is null,
    /// or no orders remain.
    /// </summary>
    public Vector3 GetThrowTarget(CSRecipeType recipe)
    {
        Vector3 incorrectTargetOffset = new Vector3(0.5f, 0.1f, 0.5f);
        Vector3 correctTargetOffset = new Vector3(0.0f, 0.5f, 0.5f);

        Vector3 correctTarget = queueStartPosition.position + correctTargetOffset;
        Vector3 incorrectTarget = queueStartPosition.position + incorrectTargetOffset;

        GameObject customer = GetFirstCustomer();
        if (customer == null || recipe == null || customerOrdersThisRound.Count == 0)
        {
            return incorrectTarget;
        }

        if (customer != null && recipe.foodName == customerOrdersThisRound[0])
        {
            return correctTarget;
        }

        return incorrectTarget;

    }

    /// <summary>
    /// Front of the queue. Under useShout, the x position is compared exactly, so the customer
    /// counts only once its move has ended on the start position; until then this returns null.
    /// </summary>
    public GameObject GetFirstCustomer()
    {
        if (mCustomersQueue.Count > 0)
        {
            GameObject customer = mCustomersQueue[0];

            if (!useShout)
            {
                return customer;
            }

            if (customer.transform.position.x == queueStartPosition.transform.position.x)
            {
                return customer;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the enum name of the front order, or null once all orders are served.
    /// </summary>
    public string GetFoodOrder()
    {
        if (customerOrdersThisRound.Count > 0)
        {
            return customerOrdersThisRound[0].ToString();
        }
        return null;
    }

    /// <summary>
    /// Turns the customer to face 135 degrees. Only the front customer gets its ticket and thinking
    /// animation updated.
    /// </summary>
    private void OnCustomerLineUpComplete(GameObject customerGO)
    {
        customerGO.transform.rotation = Quaternion.Euler(0, 135, 0);

        // Queue customer arrives in front of the pot / pan / oven
        GameObject firstCustomer = GetFirstCustomer();
        if (firstCustomer != null && firstCustomer == customerGO)
        {
            CSKitchenCustomerOrderTicket orderTicket = customerOrderTickets[0];
            // ChooseCustomers set ticket images before RandomFood entries were resolved, so this
            // is where the front ticket shows the resolved dish.
            orderTicket.SetSprite(CSRecipeType.foodImagesByFoodName[customerOrdersThisRound[0]]);
            CSFooView fooView = customerGO.GetComponent<CSFooView>();
            fooView.animator.SetBool("thinkingAboutOrder", true);

            if (useShout )
            {
                // Cancelling first keeps a single repeating shout: the first comes after 1 second,
                // then one every 15 seconds.
                CancelInvoke("MakeCustomerShout");
                InvokeRepeating("MakeCustomerShout", 1.0f, 15.0f);
            }
        }
    }

    /// <summary>
    /// Slot i stands i units behind queueStartPosition. If checkIfChefBusy is set and the program
    /// is still running, the whole line shifts back one unit, so slots are -1, -2, -3 instead of 0,
    /// -1, -2. Customers already in their slot are not moved; each moved customer calls
    /// OnCustomerLineUpComplete on arrival.
    /// </summary>
    public void HaveCustomersLineUp(bool checkIfChefBusy)
    {
        Vector3 offset = new Vector3();

        if (checkIfChefBusy && !isExecutionCompleted())
        {
            offset.x = -1.0f;
        }

        for (int i = 0, len = mCustomersQueue.Count; i < len; i++)
        {
            GameObject customerGO = mCustomersQueue[i];
            CSScriptableView scriptableView = customerGO.GetComponent<CSScriptableView>();

            if (customerGO.transform.position.x != queueStartPosition.position.x + offset.x)
            {
                scriptableView.animator.SetBool("thinkingAboutOrder", false);
                scriptableView.animator.SetTrigger("move");
                customerGO.transform.rotation = Quaternion.Euler(0, 90, 0);

                customerGO.transform.DOMove(queueStartPosition.position + offset, 1)
                    .OnComplete(() => {
                        OnCustomerLineUpComplete(customerGO);
                    });
            }

            offset.x -= 1.0f;
        }
    }

    /// <summary>
    /// The flag guard stops repeated calls from issuing the line-up moves again.
    /// </summary>
    public void OpenKitchen()
    {
        if (!mIsKitchenOpen)
        {
            mIsKitchenOpen = true;
            HaveCustomersLineUp(false);
        }
    }

    /// <summary>
    /// Timeline: 0.2 s, then the eat and accept animations (3 s) or a 2.83 s wait, then 1 s more.
    /// Then the remaining queue steps forward and the customer walks 10 units in +x by physics
    /// until within 0.5, then is snapped and removed. Needs a Rigidbody on the customer.
    /// </summary>
    private IEnumerator CustomerLeaveRoom(GameObject customer, bool didEat)
    {
        CSScriptableView scriptableView = customer.GetComponent<CSScriptableView>();
        yield return new WaitForSeconds(0.2f);

        CSScriptableController scriptableController = customer.GetComponent<CSScriptableController>();
        scriptableController.NotBored();

        if (didEat)
        {
            scriptableView.animator.SetTrigger("eat");
            yield return new WaitForSeconds(1.0f);
            scriptableView.animator.SetTrigger("acceptFood");
            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            yield return new WaitForSeconds(2.83f);
        }

        yield return new WaitForSeconds(1.0f);

        // The caller has already removed this customer from mCustomersQueue, so this moves the
        // next customers forward.
        if (mCustomersQueue.Count != 0)
        {
            HaveCustomersLineUp(useShout);
        }

        scriptableView.animator.SetTrigger("move");
        float destinationXPos = customer.transform.position.x + 10;

        customer.transform.rotation = Quaternion.Euler(0, 90, 0);

        while (Mathf.Abs(customer.transform.position.x - destinationXPos) > 0.5f)
        {
            // The per-frame velocity change is capped at 0.4; 10 units away gives 0.4, and 0.45
            // away ends the loop, since that is within 0.5.
            float xVel = Mathf.Clamp(destinationXPos - customer.gameObject.transform.position.x, -0.4f, 0.4f);

            Vector3 velocity = new Vector3(xVel, 0, 0);
            customer.GetComponent<Rigidbody>().AddForce(velocity, ForceMode.VelocityChange);

            Quaternion rot = Quaternion.LookRotation(velocity);
            float faceHeading = rot.eulerAngles.y;
            Quaternion finalRot = Quaternion.Euler(0, faceHeading, 0);
            // Turns smoothly toward the direction of travel instead of snapping.
            customer.gameObject.transform.localRotation = Quaternion.Slerp(customer.gameObject.transform.localRotation, finalRot, Time.deltaTime * 10.0f);

            yield return null;
        }

        customer.GetComponent<Rigidbody>().velocity = Vector3.zero;
        var customerPos = customer.transform.position;
        // Snaps to the exact destination x, because the loop stops up to 0.5 short.
        customer.transform.position = new Vector3(destinationXPos, customerPos.y, customerPos.z);
        RemoveCustomer(customer);
    }

    /// <summary>
    /// Closed kitchen: the pig eats the food. Open with a ready front customer: a matching recipe
    /// scores, destroys the food and spawns a tip, while a wrong or null recipe goes to the pig and
    /// the customer rejects it; either way that customer's order, ticket and queue entry are popped
    /// and they leave. Open with no ready customer: the pig eats the food and any front customer
    /// leaves angry without scoring.
    /// </summary>
    public void OnFoodServed(CSRecipeType recipe, CSScriptableController chefController, GameObject foodMdl)
    {
        foodMdl.transform.rotation = Quaternion.Euler(0, 0, 0);

        if (mIsKitchenOpen)
        {
            GameObject firstCustomer = GetFirstCustomer();
            if (firstCustomer != null)
            {
                CSFooView firstCustomerView = firstCustomer.GetComponent<CSFooView>();
                firstCustomerView.animator.SetBool("thinkingAboutOrder", false);
                // The ticket is removed before the recipe is checked, so it goes whatever the
                // outcome.
                NGUITools.Destroy(customerOrderTickets[0].gameObject);
                customerOrderTickets.RemoveAt(0);

                bool didEat = false;
                if (recipe != null)
                {
                    if (recipe.foodName == customerOrdersThisRound[0])
                    {
                        UnityEngine.Object.Destroy(foodMdl);
                        ++mTotalCorrectOrders;
                        didEat = true;

                        GameObject breadcrumb = Instantiate(Resources.Load("Breadcrumb")) as GameObject;
                        Collider collider = breadcrumb.GetComponent<Collider>();
                        collider.enabled = false;

                        // Move the breadcrumb near the customer
                        Vector3 customerPos = firstCustomer.transform.position;
                        // Places the tip at height 1.5 at the customer's x and z, where CollectTip
                        // lifts it.
                        breadcrumb.transform.position = new Vector3(customerPos.x, 1.5f, customerPos.z);

                        StartCoroutine(CollectTip(breadcrumb, chefController));
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.KitchenFooEat), firstCustomer.transform.position);
                    }
                    else
                    {
                        pigView.EatFood(foodMdl);
                        firstCustomerView.animator.SetTrigger("rejectFood");
                        firstCustomer.transform.DORotate(new Vector3(0, 135, 0), 0.35f);
                    }
                }
                else
                {
                    pigView.EatFood(foodMdl);
                    firstCustomerView.animator.SetTrigger("rejectFood");
                    firstCustomer.transform.DORotate(new Vector3(0, 135, 0), 0.35f);
                }
                // Popped together with the ticket above and the queue entry below, keeping index 0
                // aligned across all three lists.
                customerOrdersThisRound.RemoveAt(0);

                mCustomersQueue.RemoveAt(0);
                StartCoroutine(CustomerLeaveRoom(firstCustomer, didEat));
            }
            else
            {
                // Didn't serve food to a customer -- pig eats food
                AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.BananaImpact), foodMdl.transform.position);
                pigView.EatFood(foodMdl);
                if (mCustomersQueue.Count > 0)
                {
                    // Make customer leave angry
                    StartCoroutine(CustomerLeaveRoom(mCustomersQueue[0], false));
                    NGUITools.Destroy(customerOrderTickets[0].gameObject);
                    customerOrderTickets.RemoveAt(0);
                    customerOrdersThisRound.RemoveAt(0);
                    mCustomersQueue.RemoveAt(0);
                }
            }
        }
        else
        {
            pigView.EatFood(foodMdl);
        }
    }

    /// <summary>
    /// Plays the chef's confused animation, stops the camera's music, plays the fail sound, then
    /// reloads the editor 3 seconds later.
    /// </summary>
    private IEnumerator LevelFailed()
    {
        // You failed!
        CSFooView fooView = fooChef.GetComponent<CSFooView>();
        fooView.animator.SetTrigger("confused");
        yield return new WaitForSeconds(levelFailedWaitTime);

        AudioSource audioSource = Camera.main.GetComponent<AudioSource>();
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.LevelFail), fooChef.transform.position);
        yield return new WaitForSeconds(3);

        CSFacade.Global.editorController.Reload();
    }

    /// <summary>
    /// The round ends only when the queue is empty and the destroyed customer is lastCustomer. Zero
    /// stars fails the level; otherwise a queue-cleared event goes to the chef's controller.
    /// Clearing lastCustomer keeps this from running twice.
    /// </summary>
    private void RemoveCustomer(GameObject customer)
    {
        UnityEngine.Object.Destroy(customer);
        if (mCustomersQueue.Count == 0 && customer == lastCustomer)
        {
            if (GetNumStars() == 0)
            {
                StartCoroutine(LevelFailed());
            }
            else
            {
                CSKitchenQueueClearedEventModel model = new CSKitchenQueueClearedEventModel();
                CSScriptableController scriptableController = fooChef.GetComponent<CSScriptableController>();
                CSFacade.Global.processor.HandleEvent(scriptableController, model);
            }
            lastCustomer = null;
        }
    }

    /// <summary>
    /// Lifts the tip 0.5 over 0.35 s, and after 1 second collects it for the chef's controller.
    /// </summary>
    private IEnumerator CollectTip(GameObject tip, CSScriptableController chefController)
    {
        Vector3 tipStart = tip.transform.position;
        tip.transform.DOMove(new Vector3(tipStart.x, tipStart.y + 0.5f, tipStart.z), 0.35f);
        yield return new WaitForSeconds(1.0f);

        CSBreadcrumb coin = tip.GetComponent<CSBreadcrumb>();
        coin.Collect(chefController);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Back of the queue, or null when it is empty.
    /// </summary>
    public GameObject GetLastCustomer()
    {
        if (mCustomersQueue.Count > 0)
        {
            return mCustomersQueue[mCustomersQueue.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// Spawns one customer per order, each one unit further back starting at -1, so OpenKitchen's
    /// line-up moves them all forward one step. Each gets a random type, ignores raycasts, has
    /// clicks and boredom turned off, and gets an NGUI order ticket anchored to it. With a single
    /// order, the first branch below wins, so that customer is lastCustomer and gets its thinking
    /// flag only on reaching the front.
    /// </summary>
    public void ChooseCustomers()
    {
        if (customerTypes.Length > 0)
        {
            Vector3 pos = new Vector3(-1.0f, 0, 0);

            for (int i = 0, len = customerOrdersThisRound.Count; i < len; i++)
            {
                int rand = UnityEngine.Random.Range(0, customerTypes.Length);
                string fooName = customerTypes[rand].ToString();

                Vector3 spawnPos = queueStartPosition.position + pos;
                // Loads the prefab named after the enum member from Resources/Foos.
                GameObject customer = Instantiate(Resources.Load("Foos/" + fooName, typeof(GameObject)), spawnPos, Quaternion.identity) as GameObject;

                customer.name = fooName + "_" + i;
                customer.layer = 2; // Ignore raycast
                customer.transform.parent = GameObject.Find("Scene").transform;
                pos.x -= 1.0f;

                customer.transform.Rotate(new Vector3(0, 135, 0));
                mCustomersQueue.Add(customer);
                CSFooView fooView = customer.GetComponent<CSFooView>();
                fooView.clickEnabled = false;
                CSFooModel fooModel = customer.GetComponent<CSFooModel>();
                fooModel.isBoredAllowed = false;

                // Set up the order ticket
                GameObject uiRoot = GameObject.Find("UI Root");
                GameObject orderGO = NGUITools.AddChild(uiRoot, customerOrderPrefab);
                CSKitchenCustomerOrderTicket orderTicket = orderGO.GetComponent<CSKitchenCustomerOrderTicket>();
                UISprite sprite = orderGO.GetComponent<UISprite>();
                // Anchors the ticket to the customer so it follows them; the absolute offsets make
                // it 50 wide and 70 tall, extending left and up.
                sprite.SetAnchor(customer);
                sprite.leftAnchor.absolute = -50;
                sprite.rightAnchor.absolute = 0;
                sprite.bottomAnchor.absolute = 0;
                sprite.topAnchor.absolute = 70;

                orderTicket.SetSprite(CSRecipeType.foodImagesByFoodName[customerOrdersThisRound[i]]);
                customerOrderTickets.Add(orderTicket);

                if (i == len - 1)
                {
                    lastCustomer = customer;
                }
                else if (i == 0)
                {
                    fooView.animator.SetBool("thinkingAboutOrder", true);
                }
            }
        }
    }

    /// <summary>
    /// Waits a random 5 to 50 seconds of game time, then calls NotBored if the customer and its
    /// controller still exist.
    /// </summary>
    private IEnumerator StaggerBoredAnimation(GameObject customerFoo)
    {
        float startTime = Time.time;
        float randomWaitTime = UnityEngine.Random.Range(5.0f, 50.0f);
        while (Time.time - startTime < randomWaitTime)
        {
            yield return null;
        }

        if (customerFoo != null)
        {
            CSFooController fooController = customerFoo.GetComponent<CSFooController>();
            if (fooController != null)
            {
                fooController.NotBored();
            }
        }
    }

    /// <summary>
    /// Passes the check straight to the recipe model.
    /// </summary>
    public bool GetIsPartialRecipe(CSKitchenIngredientType ingredient, CSKitchenApplianceType applianceType)
    {
        return recipeModel.GetIsPartialRecipe(ingredient, applianceType);
    }

    public CSRecipeType GetMatchingRecipe(List<CSKitchenIngredientType> ingredients, CSKitchenApplianceType applianceType)
    {
        return recipeModel.GetMatchingRecipe(ingredients, applianceType);
    }

    /// <summary>
    /// Linear scan returning the first recipe with this food name, or null if there is none.
    /// </summary>
    private CSRecipeType GetRecipeByRecipeName(CSRecipeType.FoodNames value)
    {
        foreach (CSRecipeType recipe in recipeModel.recipes)
        {
            if (recipe.foodName == value)
            {
                return recipe;
            }
        }
        return null;
    }

    /// <summary>
    /// One step of a chained drag tutorial. It stops the previous step listening, registers the
    /// next step for the next TileDroppedEvent, then animates a drag from the named library tile to
    /// the editor's TutorialTarget. DragCookTutorial leads to DragThrowTutorial on a drop, and then
    /// to TapFooTutorial.
    /// </summary>
    protected void DragTileTutorial(string tileName, Callback callback, Callback previousCallback,
        Vector3 endOffset)
    {
        if (previousCallback != null)
        {
            Messenger.RemoveListener("TileDroppedEvent", previousCallback);
        }
        if (callback != null)
        {
            Messenger.AddListener("TileDroppedEvent", callback);
        }
        GameObject startTarget = CSFacade.Global.codeLibrary.transform.Find(tileName).gameObject;
        GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
        Vector3 startOffset = new Vector3(0.05f, -0.05f, 0f);
        CSDragTutorial.Drag(startTarget, startOffset, endTarget, endOffset, "TileDroppedEvent");
    }

    protected virtual void DragCookTutorial()
    {
        DragTileTutorial("Scroll View/Grid/Tile_Cook", DragThrowTutorial, DragCookTutorial, Vector3.zero);
    }

    protected virtual void DragThrowTutorial()
    {
        DragTileTutorial("Scroll View/Grid/Tile_KitchenThrow", TapFooTutorial, DragThrowTutorial, new Vector3(TutorialTileOffset, 0, 0));
    }

    /// <summary>
    /// Removes itself first so the tap hint runs once, then shows a tap 0.5 above the first
    /// CSFooController under this object.
    /// </summary>
    protected void TapFooTutorial() {
        Messenger.RemoveListener("TileDroppedEvent", TapFooTutorial);
        CSFooController fooController = GetComponentInChildren<CSFooController>();
        Vector3 offset = new Vector3(0.0f, 0.5f, 0.0f);
        CSDragTutorial.TapWorld(fooController.gameObject, offset, "HandleTapEvent");
    }


    /// <summary>
    /// Fires on the Tap scroll event and hands off to DragCookTutorial on the ShoutEvent scroll
    /// event. The start and end targets are the same object, so only the 0.2 y difference in
    /// offsets produces the scroll gesture.
    /// </summary>
    protected virtual void HearEventTutorial()
    {
        Messenger.RemoveListener("PanelScrolledEvent" + CSEventType.Tap, HearEventTutorial);
        string hearEvent = "PanelScrolledEvent" + CSEventType.ShoutEvent;

        Messenger.AddListener(hearEvent, DragCookTutorial);

        GameObject startTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;
        GameObject endTarget = CSFacade.Global.codeEditor.transform.Find("TutorialTarget").gameObject;

        Vector3 hearOffset = new Vector3(0.7f, 0.0f, 0);
        Vector3 destOffset = new Vector3(0.7f, 0.2f, 0);


        UIScrollView scrollView = CSFacade.Global.codeEditor.transform.Find("Scroll View").GetComponent<UIScrollView>();
        CSDragTutorial.DragScroll(startTarget, hearOffset, endTarget, destOffset, scrollView, hearEvent);
    }
}
