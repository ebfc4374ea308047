/*
 * A student that asks the player for one item when the player walks into its trigger. Entering
 * shows the child Canvas and raises onItemTransferRequested with the desired item and this
 * student; the accepted or denied answer comes back through the two public handlers. Acceptance
 * switches the dialogue to the thanks text, marks the quest complete, hides the permanent light
 * and plays the audio, while denial restores the quest text. Once the quest is complete, later
 * entries raise no request.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SocialPlatforms;
using UnityEngine.UIElements;

public class Student : MonoBehaviour
{
    [System.Serializable]
    public class ItemTransferRequestedEvent : UnityEvent<Item, Student>
    {
    }

    private AudioSource _audio;

    [SerializeField]
    private GameObject permanentLight;

    [SerializeField]
    private ItemTransferRequestedEvent onItemTransferRequested = new ItemTransferRequestedEvent();

    [SerializeField] 
    private Item desiredItemComponent;

    [SerializeField] 
    private TextMeshProUGUI dialogueBoxComponent;
    
    [TextArea(15, 20)]
    [SerializeField] 
    private string questText;
    [TextArea(15, 20)]
    [SerializeField] 
    private string thanksText;
   
    private bool questComplete = false;
    private bool playerInTrigger = false;
    private Transform playerTransform;

    // Start is called before the first frame update
    private void Start()
    {
        // The ?. skips setting the text when the field holds no reference.
        dialogueBoxComponent?.SetText(questText);
        _audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateTextBox();

    }

    private void UpdateTextBox() 
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Passing true lets this find a Canvas that an earlier exit deactivated.
            var canvas = GetComponentInChildren<Canvas>(true);
            canvas.gameObject.SetActive(true);
            canvas.enabled = true;

            playerTransform = other.GetComponent<Transform>();

            playerInTrigger = true;

            QuestCheck("Player");
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            var canvas = GetComponentInChildren<Canvas>();
            canvas.gameObject.SetActive(false);
            canvas.enabled = false;

            playerTransform = collision.GetComponent<Transform>();

            playerInTrigger = false;
        }
    }

    private void QuestCheck(string tag) 
    {
        // Only the Player tag raises a request; any other tag does nothing.
        if (questComplete) 
        {
            Debug.Log("Quest already completed.");
            return;
        }

        switch (tag)
        {
            case "Player":
                onItemTransferRequested?.Invoke(desiredItemComponent, this);
                break;

            default:
                break;
        }
    }

    public void ItemTransferRequestAccepted(Item item, Student student) 
    {
        // The event carries whichever item and student were accepted, so any pair that does not
        // belong to this student is ignored.
        if (item != desiredItemComponent || student != this){ return; }

        dialogueBoxComponent?.SetText(thanksText);
        questComplete = true;
        Debug.Log("Quest completed!");
        // Needs permanentLight assigned and an AudioSource on this object, because neither is
        // null-checked here.
        permanentLight.SetActive(false);
        _audio.Play();
    }

    public void ItemTransferRequestDenied(Item item, Student student) 
    {
        if (student == this && item == desiredItemComponent) 
        {
            dialogueBoxComponent?.SetText(questText);
        }
    }
}
