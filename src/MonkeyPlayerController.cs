/*
 * Moves the player with a CharacterController relative to the main camera, adds jumping and
 * gravity, feeds smoothed input to the animator and turns the body toward the camera's yaw.
 * Nothing happens while the static isPlayerFrozen is true; Start clears it.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MonkeyPlayerController : MonoBehaviour
{
    public float MonkeyPlayerSpeed = 17;
    public float MonkeyplayerMaxSpeed = 17;
    [SerializeField]
    private float jumpHeight = 20.0f;
    [SerializeField]
    private float gravityValue = -9.81f;
    [SerializeField]
    private float rotationSpeed = 5f;
    [SerializeField]
    private float animationSmoothTime = 0.1f;
    private CharacterController controller;

    private Vector3 playerVelocity;
    private bool groundedPlayer;
    private Transform cameraTransform;
    public static bool isPlayerFrozen;
    public Animator animator;
    private int moveXAnimationParameterId;
    private int moveZAnimationParameterId;
    private Vector2 currentAnimationBlendVector;
    private Vector2 animationVelocity;
    // Start is called before the first frame update
    void Start()
    {
        controller = this.GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
        isPlayerFrozen = false;
        // Ignores collisions between layers 6 and 7, and below 7 and 12, scene-wide rather than
        // only for this object.
        Physics.IgnoreLayerCollision(6, 7);
        moveXAnimationParameterId = Animator.StringToHash("MoveX");
        moveZAnimationParameterId = Animator.StringToHash("MoveZ");
        Physics.IgnoreLayerCollision(7, 12);
    }

    // Update is called once per frame
    void Update()
    {

        if (!isPlayerFrozen)
        {
            groundedPlayer = controller.isGrounded;
            // Clearing downward speed on landing keeps it from growing without limit while
            // standing.
            if (groundedPlayer && playerVelocity.y < 0)
            {
                playerVelocity.y = 0f;
            }

            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

            currentAnimationBlendVector = Vector2.SmoothDamp(
                currentAnimationBlendVector, new Vector2(move.x, move.z),
                ref animationVelocity, animationSmoothTime
                );


            // Caps input length at 1: a diagonal (1,0,1) has sqrMagnitude 2 and becomes about
            // (0.71,0,0.71), so diagonals are not faster.
            if (move.sqrMagnitude > 1)
            {
                move.Normalize();
            }
            move =
                move.x * cameraTransform.right.normalized +
                move.z * cameraTransform.forward.normalized;

            // Removes the vertical part of a tilted camera's forward so pitch never moves the
            // player up or down.
            move.y = 0;

            controller.Move(move * Time.deltaTime * MonkeyPlayerSpeed);

            animator.SetFloat(moveXAnimationParameterId, currentAnimationBlendVector.x);
            animator.SetFloat(moveZAnimationParameterId, currentAnimationBlendVector.y);

            // Changes the height position of the player..

            if (Input.GetButtonDown("Jump") && groundedPlayer)
            {
                // With jumpHeight 20 and gravity -9.81 the added speed is sqrt(588.6), about 24.3
                // units per second upward.
                playerVelocity.y = playerVelocity.y + Mathf.Sqrt(jumpHeight * -3.0f * gravityValue);
            }

            playerVelocity.y = playerVelocity.y + (gravityValue * Time.deltaTime);
            controller.Move(playerVelocity * Time.deltaTime);

            Quaternion targetRotation = Quaternion.Euler(0, cameraTransform.eulerAngles.y, 0);

            // Lerp factor is rotationSpeed times deltaTime, e.g. 5 × 0.016 = 0.08, closing about
            // 8% of the remaining turn per frame.
            transform.rotation = Quaternion.Lerp(
                transform.rotation,
                targetRotation,
                rotationSpeed * Time.deltaTime
            );

        }
    }
}
