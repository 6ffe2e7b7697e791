using UnityEngine;

//Tiene un movimiento similar al de EnemyRabbit pero aquí no va hacia el sentido en el que mire si no que solo salta hacia arriba
public class EnemySlime : MonoBehaviour
{
    [SerializeField] private float jumpForce = 2f;
    [SerializeField] private bool isGrounded;
    [SerializeField] private LayerMask whatIsGround;
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // The same 1-unit ground ray as the rabbit, refreshed only during contact.
        isGrounded = Physics2D.Raycast(transform.position, -Vector2.up, 1f, whatIsGround);
    }

    void Update()
    {
        if (isGrounded)
        {
            // Consuming the flag gives one upward impulse per landing.
            isGrounded = false;
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        }
    }
}
