using Photon.Pun;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMove : MonoBehaviour
{
    // The character controller component attached to the character GameObject
    private CharacterController controller;

    // The velocity vector of the character
    private Vector3 playerVelocity;

    // Boolean to check if the player is on the ground or not
    private bool groundedPlayer;

    public static float playerSpeed = 8.0f;
    public static float playerMaxSpeed = 8.0f;
    public static float slowedDownPlayerSpeed = 4.0f;

    private float jumpHeight = 20.0f;
    private float gravityValue = -9.81f;

    // Reference to the Camera's transform component
    private Transform cameraTransform;
    public static float playerSlowedTimeRemaining;
    public static string slowingReason;
    public static bool isPlayerFrozen;

    void Start()
    {
        slowingReason = "nothing";
        controller = gameObject.GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
        isPlayerFrozen = false;
        Physics.IgnoreLayerCollision(6, 7);

        playerSpeed = 6.0f;
        playerMaxSpeed = 6.0f;
    }

    void Update()
    {
        if(playerSlowedTimeRemaining > 0)
        {
            playerSlowedTimeRemaining -= Time.deltaTime;
        }
        if (isPlayerFrozen == false)
        {
            slowedDownPlayerSpeed = playerMaxSpeed / 2;
            if (checkIfPlayerBeingSlowed() || playerSlowedTimeRemaining > 0)
            {
                playerSpeed = slowedDownPlayerSpeed;
            }
            else
            {
                playerSpeed = playerMaxSpeed;
            }

            // Check if the player is on the ground
            groundedPlayer = controller.isGrounded;

            // If the player is grounded and the velocity is going downwards, reset the downward velocity
            if (groundedPlayer && playerVelocity.y < 0)
            {
                playerVelocity.y = 0f;
            }

            // Get user input for movement
            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

            // Ensure that the movement direction vector is normalized to prevent faster diagonal movement
            if (move.sqrMagnitude > 1)
            {
                move.Normalize();
            }

            // Transform the movement direction vector based on the camera's orientation
            move = move.x * cameraTransform.right.normalized + move.z * cameraTransform.forward.normalized;
            move.y = 0;

            float speedToUse = playerSpeed;

            if (BloonAbilityController.isSpeedBoostActive)

            {
                if (PlayerHealth.MOABHealth <= 0)
                {
                    speedToUse = playerSpeed * (1 + BloonAbilityController.speedBoostMultiplier);
                }
                else
                {
                    speedToUse = playerSpeed * (1 + BloonAbilityController.speedBoostMultiplier / 3);
                }
            }

            if (SingleOrMultiSelect.SingleOrMulti != "Multiplayer")
            {
                if (PlayerHealth.MOABHealth <= 0)
                {

                    controller.Move(move * Time.deltaTime * speedToUse);
                }
                else
                {
                    controller.Move(move * Time.deltaTime * (speedToUse * 0.65f));
                }
            }
            else
            {
                if (GetComponent<MultiplayerRoundController>().isGameStarted)
                {
                    if (PlayerHealth.MOABHealth <= 0)
                    {

                        controller.Move(move * Time.deltaTime * speedToUse);
                    }
                    else
                    {
                        controller.Move(move * Time.deltaTime * (speedToUse * 0.65f));
                    }
                }
            }


            // Handle jumping
            if (Input.GetButtonDown("Jump") && groundedPlayer)
            {
                // Apply upward velocity when the player presses the jump button and is on the ground
                playerVelocity.y += Mathf.Sqrt(jumpHeight * -3.0f * gravityValue);
            }

            // Apply gravity to the character
            playerVelocity.y += gravityValue * Time.deltaTime;

            // Apply the player's final movement and gravity to the character controller
            controller.Move(playerVelocity * Time.deltaTime);

        }
    }

    private bool checkIfPlayerBeingSlowed()
    {
        if (PlayerHealth.MOABHealth > 0)
        {
            slowingReason = "nothing";
            return false;
        }

        string[] tagsToSearch = { "SlowingObject" };

        // Use GameObject.FindGameObjectsWithTag to find objects with specified tags
        foreach (GameObject taggedObject in GameObject.FindGameObjectsWithTag(tagsToSearch[0]))
        {
            // Check if the object belongs to the desired tags
            if (taggedObject.name == "IceMonkeyLv2(Clone)" && Vector3.Distance(transform.position, taggedObject.transform.position) < 8 && PlayerHealth.Health != 7)
            {
                slowingReason = "ice";
                return true;
            }
            else if (taggedObject.name == "MonkeyGlue(Clone)" && Vector3.Distance(transform.position, taggedObject.transform.position) < 4f)
            {
                slowingReason = "glue";
                return true;
            }
        }
        if (playerSlowedTimeRemaining > 0)
        {
            slowingReason = "glue";
            return true;
        }
        slowingReason = "nothing";
        return false;
    }
}
