/*
 * Moves the player from input with optional timed sprinting, keeps the list of picked-up items,
 * answers students' item requests and drives the walk animations. Input callbacks store the move
 * vector and toggle sprint; FixedUpdate moves the Rigidbody2D, and Update runs queued timer
 * callbacks and then updates animation triggers. Sprint timers fire off the main thread, so their
 * work is queued for Update. When a sprint runs out, the player is exhausted for
 * sprintRechargeTime seconds and sprint input is ignored meanwhile. An item request is accepted,
 * and the item removed, only if the item is in the list.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;
using System.Timers;

public class PlayerController : MonoBehaviour
{
    private enum AnimStates
    {
        Up,
        Down,
        Left,
        Right,
        Idle
    }

    #region Fields (SerializeField)

    [System.Serializable]
    public class ItemTransferRequestAcceptedEvent : UnityEvent<Item, Student>
    {
    }

    [System.Serializable]
    public class ItemTransferRequestDeniedEvent : UnityEvent<Item, Student>
    {
    }

    

    [Header("Movement")]
    [SerializeField]
    private float moveSpeed = 1f;
    [SerializeField]
    private List<Item> pickedUpItems = new List<Item>();

    [Header("Sprinting")]
    [SerializeField]
    private bool useSprint = true;

    /// <summary>
    /// Multiplier applied to moveSpeed while sprintFlag is set.
    /// </summary>
    [SerializeField]
    private float sprintSpeedModifier = 2f;
    /// <summary>
    /// Seconds of exhaustion after a timed sprint. A value of zero or less means no timer is
    /// created, so sprint toggles freely with no time limit.
    /// </summary>
    [SerializeField]
    private float sprintRechargeTime = 1f;
    /// <summary>
    /// Converted to milliseconds for the timer; for example, 10 becomes 10000.
    /// </summary>
    [Tooltip("In seconds")]
    [SerializeField]
    private float maxSprintTime = 10f;

    /// <summary>
    /// Raised with the item and student after the item has already been removed from the list.
    /// </summary>
    [SerializeField]
    private ItemTransferRequestAcceptedEvent onItemTransferRequestAccepted = new ItemTransferRequestAcceptedEvent();
    [SerializeField]
    private ItemTransferRequestDeniedEvent onItemTransferRequestDenied = new ItemTransferRequestDeniedEvent();

    /// <summary>
    /// OnExhaustStart fires when exhaustion begins and OnExhaustEnd when the recharge countdown
    /// ends, both from the main thread.
    /// </summary>
    [Header("Events")]
    [SerializeField]
    private UnityEvent OnExhaustStart;
    [SerializeField]
    private UnityEvent OnExhaustEnd;

    #endregion

    #region Fields

    private Rigidbody2D rb;
    private Vector2 inputVector = new Vector2(0f, 0f);
    /// <summary>
    /// Non-null only while a timed sprint is running. OnSprintExhaust compares its sender against
    /// this field to ignore timers that no longer apply.
    /// </summary>
    private Timer sprintTimer;
    /// <summary>
    /// True while sprinting; MovePlayer reads it on every physics step.
    /// </summary>
    private bool sprintFlag = false;
    /// <summary>
    /// While true, sprint input is ignored until the recharge countdown clears it.
    /// </summary>
    private bool sprintExhaustFlag = false;
    // Timers elapse on a worker thread; their handlers wait here for Update on the main thread.
    private readonly ConcurrentQueue<System.Action> mainThreadCalls = new ConcurrentQueue<System.Action>();

    //anim
    private Animator animator;
    /// <summary>
    /// Defaults to Up, the enum's first value, so with no input the first frame sets the Idle
    /// trigger, while holding up from the start sets no WalkUp trigger.
    /// </summary>
    private AnimStates lastDirection;

    private SpriteRenderer sprite;

    #endregion

    #region Methods

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Drains every queued timer callback on the main thread before animating, so sprint and
        // exhaustion changes take effect within a frame of their timer firing.
        while (mainThreadCalls.TryDequeue(out var call)) { call(); }
        UpdateAnimations();
    }

    private void FixedUpdate()
    {
        MovePlayer();
    }

    public void OnMoveInput(InputAction.CallbackContext context)
    {
        // Both MovePlayer and UpdateAnimations use this vector until the next callback replaces
        // it.
        inputVector = context.ReadValue<Vector2>();

        

    }

    public void OnSprintInput(InputAction.CallbackContext context) 
    {
        if(!useSprint) 
        {
            return;
        }
        // Only the performed phase toggles sprint, so each press flips it once.
        if(!context.performed) 
        {
            return;
        }
        if (sprintExhaustFlag)
        {
            return;
        }

        // Sprint is a toggle, so each press flips it even when there is no movement input.
        sprintFlag = !sprintFlag;

        // With no recharge time no timer is made, so sprint stays on until the next press.
        if (sprintRechargeTime <= 0) 
        {
            return;
        }

        if (sprintFlag)
        {
            // Each sprint gets a fresh one-shot timer. Its Elapsed handler runs on a thread-pool
            // thread where Unity objects must not be touched, so it only enqueues OnSprintExhaust.
            sprintTimer = new Timer(maxSprintTime * 1000);
            sprintTimer.Elapsed += (object sender, ElapsedEventArgs e) => mainThreadCalls.Enqueue(() => OnSprintExhaust(sender, e));
            sprintTimer.AutoReset = false;
            sprintTimer.Enabled = true;
        }
        else
        {
            // Ending a sprint by hand drops the timer, so a callback already queued for it fails
            // the sender check and does nothing.
            sprintTimer.Enabled = false;
            sprintTimer = null;
        }
    }

    public void OnItemPickup(Item item) 
    {
        // Duplicates are kept, and Remove takes out one occurrence at a time, so an item added
        // twice needs two turn-ins to leave the list.
        pickedUpItems.Add(item);
        Debug.Log("Item picked up.");
    }

    private void OnItemTurnIn(Item item) 
    {
        pickedUpItems.Remove(item);
    }

    private bool HasItem(Item item) 
    {
        if (pickedUpItems.Contains(item)) { return true; }
        return false;
    }

    public void ItemTransferRequestedHandler(Item item, Student student) 
    {
        if (HasItem(item))
        {
            OnItemTurnIn(item);
            // The item is removed before the accepted event, so listeners already see it gone from
            // the inventory.
            onItemTransferRequestAccepted?.Invoke(item, student);
            Debug.Log("Removed from player inventory.");
        }
        else 
        {
            onItemTransferRequestDenied?.Invoke(item, student);
        }
    }

    /// <summary>
    /// Handler for when the sprint timer runs out.
    /// </summary>
    private void OnSprintExhaust(object sender, ElapsedEventArgs e) 
    {
        // A sprint that was ended by hand before this ran is no longer the one timed here.
        if (sender != sprintTimer) { return; }
        // The sprint ends and its timer is dropped before exhaustion begins.
        sprintFlag = false;
        sprintTimer.Enabled = false;
        sprintTimer = null;

        sprintExhaustFlag = true;

        // A separate one-shot countdown, kept in no field; for example, a sprintRechargeTime of 1
        // gives 1000 ms. Its queued action clears exhaustion and then raises OnExhaustEnd.
        var countdown = new Timer(sprintRechargeTime * 1000);
        countdown.Elapsed += (object send, ElapsedEventArgs ee) => mainThreadCalls.Enqueue(() => { sprintExhaustFlag = false; OnExhaustEnd.Invoke(); });
        countdown.AutoReset = false;
        countdown.Enabled = true;


        OnExhaustStart.Invoke();
    }


    /// <summary>
    /// Moves the player based on input vector 
    /// </summary>
    private void MovePlayer()
    {
        float sprintMod = 1;
        if (sprintFlag) 
        {
            sprintMod = sprintSpeedModifier;
        }
        // Example: input (1,0), moveSpeed 1, a sprint modifier of 2 and a fixedDeltaTime of 0.02
        // move the player 0.04 units per physics step.
        rb.MovePosition(rb.position + inputVector * Time.fixedDeltaTime * moveSpeed * sprintMod);
    }

    private void UpdateAnimations()
    {
        // Vertical input is checked before horizontal, so diagonals play the up or down animation.
        if (inputVector.y > 0)
        {
            if (lastDirection == AnimStates.Up) { return; } //looks at last direction to finalize animation on
            animator.SetTrigger("WalkUp");
            lastDirection = AnimStates.Up;
        }
        else if (inputVector.y < 0)
        {
            if (lastDirection == AnimStates.Down) { return; } //looks at last direction to finalize animation on
            animator.SetTrigger("WalkDown");
            lastDirection = AnimStates.Down;
        }
        else if (inputVector.x > 0)
        {
            if (lastDirection == AnimStates.Right) { return; } //looks at last direction to finalize animation on
            animator.SetTrigger("WalkRight");
            lastDirection = AnimStates.Right;
            // flipX changes only for horizontal directions, so up, down and idle keep whichever
            // flip was applied last.
            sprite.flipX = true; //flips sprite for right direction
        }
        else if (inputVector.x < 0)
        {
            if (lastDirection == AnimStates.Left) { return; } //looks at last direction to finalize animation on
            animator.SetTrigger("WalkLeft");
            lastDirection = AnimStates.Left;
            sprite.flipX = false;
        }
        else
        {
            if (lastDirection == AnimStates.Idle) { return; } // Looks at last direction so as to not call animation repeatedly
            animator.SetTrigger("Idle");
            lastDirection = AnimStates.Idle;
        }
    }

    #endregion
}
