using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    [Header("GroundCheck")]
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private float groundCheckRadius = 0.1f;
    [SerializeField] private float groundCheckDistance = 0.5f;

    public bool isGrounded { get; private set; }

    // The slot index of the mask worn, or -1 when none is.
    public int currentMask { get; private set; } = -1;

    void Update()
    {
        // The probe sits groundCheckDistance below the transform, at the player's feet.
        Vector2 feet = new Vector2(transform.position.x, transform.position.y - groundCheckDistance);
        isGrounded = Physics2D.OverlapCircle(feet, groundCheckRadius, groundLayer) != null;
    }

    public void ToggleMask(int index)
    {
        currentMask = index;
    }

    public void LockInput() => GetComponent<PlayerInput>().DeactivateInput();
    public void UnlockInput() => GetComponent<PlayerInput>().ActivateInput();
}
