using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController2D controller;
    public float runSpeed = 40f;


    private float horizontalMove = 0f;
    private bool jump = false;

    // Update is called once per frame
    void Update()
    {
        // Full right input gives 40 before per-step scaling.
        horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed; //Se calcula el movimiento horizontal del jugador

        if (Input.GetKeyDown(KeyCode.Space)) //Se comprueba si el usuario ha pulsado el botón de sato
        {
            // Jump is latched until the next physics step, since GetKeyDown is true for one frame
            // only and frames can fall between steps.
            jump = true;
        }
    }

    void FixedUpdate() //Se llama al método del character controller con los movimientos realizados
    {
        // Crouch is never requested from here.
        controller.Move(horizontalMove * Time.fixedDeltaTime, false, jump);
        jump = false;
    }
}
