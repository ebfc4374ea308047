/*
 * A pickup that raises its picked-up event when a collider tagged Player and carrying a
 * PlayerController enters its trigger, and raises its turned-in event when TurnIn is called.
 * Listeners wired to those events do the rest.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;

public class Item : MonoBehaviour
{
    [System.Serializable]
    public class ItemPickedUpEvent : UnityEvent<Item>
    {
    }

    [System.Serializable]
    public class ItemTurnedInEvent : UnityEvent<Item>
    {
    }

    [SerializeField]
    private string itemName;  
    [SerializeField]
    private ItemPickedUpEvent onItemPickedUp = new ItemPickedUpEvent();
    [SerializeField]
    private ItemTurnedInEvent onItemTurnedIn = new ItemTurnedInEvent();

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (other.GetComponent<PlayerController>() != null) { onItemPickedUp?.Invoke(this); }
        }
    }

    public string GetName() { return itemName; }

    public void PickedUpHandler(Item item) 
    {
        // The object hidden is the one passed in, but the Light2D switched off is always this
        // component's own, so the two can differ when the handler is wired across items.
        item.gameObject.SetActive(false);
        this.GetComponent<Light2D>().enabled = false;
    }

    public void TurnIn() { onItemTurnedIn?.Invoke(this); }


}
