using UnityEngine;

/// <summary>
/// Hops continuously and turns round at walls.
/// </summary>
public class EnemyRabbit : MonoBehaviour
{
    [SerializeField] private float jumpForce = 2f; //ForDe salto del temeigo
    [SerializeField] private float jumpY; //Altura del salto
    [SerializeField] private bool isGrounded; //Estado del enemigo
    [SerializeField] private LayerMask whatIsGround; //Capas que se tienen en cuenta como sueloa
    private Rigidbody2D rb;
    private Animator anim; //Las animaciones del enemigo

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    private void OnCollisionEnter2D(Collision2D collision) //Se comprueba si colisiona con una pared para cambiar el sentido del sprite
    {
        if (collision.gameObject.tag == "Wall") 
        {
            Flip();
        }
    }

    private void OnCollisionStay2D(Collision2D collision) //Se comprueba si colisiona con el suelo
    {
        // Grounded is only refreshed while touching something, using a 1-unit ray down.
        isGrounded = Physics2D.Raycast(transform.position, -Vector2.up, 1f , whatIsGround); //Crea un rayo para detectar el suelo
    }

    void Update() //Se accede al movimiento solo si está tocando el suelo para que se mueva de forma que parezca que salta
    {
        anim.SetBool("Grounded", isGrounded);
        if (isGrounded) 
        {
            // Clearing the flag makes each landing give a single impulse.
            isGrounded = false;
            // Facing sets the sideways push. With scale 1, jumpY 3 and jumpForce 2, the impulse is
            // (2, 6).
            rb.AddForce(new Vector2(transform.localScale.x, jumpY) * jumpForce, ForceMode2D.Impulse);
        }
    }

    private void Flip() //Cambia el sentido del sprite
    {
        // The y and z scale are forced to 1.
        transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
    }
}
