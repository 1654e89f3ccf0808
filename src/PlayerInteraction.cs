/*
 * Each frame, probes a circle just below the player on interactLayer, stores the hit collider in
 * col, and toggles interactUI only when detection changes. OnInteract then acts on that collider:
 * an ItemObject unlocks its hotbar mask slot and is destroyed, and a Portal is told to teleport.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;



public class PlayerInteraction : MonoBehaviour
{
    public LayerMask interactLayer;

    [Header("HotBarUI")]
    public HotbarUIController hotBar;

    [Header("InteractUI")]
    public GameObject interactUI;

    [Header("InteractCircle")]
    public float interactRadius = 0.8f;
    public float interactDistance = 0.4f;
    [HideInInspector]
    public Portal currentPortal;

    private Vector2 interactPoint;
    private bool isDetected;
    public Collider2D col { get; private set; }

    void Start()
    {

    }

    void Update()
    {
        // With interactDistance 0.4, a player at y = 2 probes a circle centred at y = 1.6 with
        // radius 0.8.
        interactPoint = new Vector2(transform.position.x, transform.position.y - interactDistance);

        col = Physics2D.OverlapCircle(interactPoint, interactRadius, interactLayer);

        if (col != null && !isDetected)
        {
            interactUI.SetActive(true);
            isDetected = true;
        }
        else if (col == null && isDetected)
        {
            interactUI.SetActive(false);
            isDetected = false;
        }
    }

    void OnInteract()
    {
        if (col)
        {
            if (col.TryGetComponent<ItemObject>(out var item))
            {
                hotBar.UnlockMask(item.data.hotbarSlotIndex);

                Destroy(col.gameObject);
            }
            else if (col.TryGetComponent<Portal>(out var portal))
            {
                portal.Teleport();
            }
        }
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(interactPoint, interactRadius);
    }
}
