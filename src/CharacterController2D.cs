using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Moves the player's Rigidbody2D, tracks ground contact and facing, and drives the player
/// animations and jump sounds.
/// </summary>
public class CharacterController2D : MonoBehaviour
{
    [SerializeField] private bool m_AirControl;
    [SerializeField] private LayerMask m_WhatIsGround;
    [SerializeField] private Transform m_GroundCheck;
    [SerializeField] private Transform m_CeilingCheck;
    [SerializeField] private Collider2D m_CrouchDisableCollider;
    
    /// <summary>
    /// Anything on m_WhatIsGround within 0.6 units of m_GroundCheck counts as ground.
    /// </summary>
    const float k_GroundedRadius = .6f;
    private bool m_Grounded;
    const float k_CeilingRadius = .4f;
    private Rigidbody2D m_Rigidbody2D;
    private bool m_FacingRight = true;
    private Vector3 m_Velocity = Vector3.zero;

    [Header("Events")]
    [Space]
    public UnityEvent OnLandEvent;
    public BoolEvent OnCrouchEvent;
    private bool m_wasCrouching = false;
    [SerializeField] private float m_JumpForce = 400f;                          
    [Range(0, 1)]
    [SerializeField] private float m_CrouchSpeed = .36f;
    [Range(0, .3f)]
    [SerializeField] private float m_MovementSmoothing = .05f;
    private bool groundJumpSound = true; //El sonido de salto

    public Animator anim; //Las animaciones del player

    [System.Serializable]
    public class BoolEvent : UnityEvent<bool> { }

    private void Awake()
    {
        anim = GetComponent<Animator>();
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        if (OnLandEvent == null)
            OnLandEvent = new UnityEvent();

        if (OnCrouchEvent == null)
            OnCrouchEvent = new BoolEvent();
    }

    /// <summary>
    /// The triggers are set again every frame, so the animation always follows the latest grounded
    /// state and horizontal input.
    /// </summary>
    private void Update() //Sirve para las animaciones del player
    {
        if (!m_Grounded)
            anim.SetTrigger("Jump");
        else
        {
            if (Input.GetAxisRaw("Horizontal") != 0)
                anim.SetTrigger("Run");
            else
                anim.SetTrigger("Idle");
        }
    }

    private void FixedUpdate()
    {
        bool wasGrounded = m_Grounded;
        // Grounded is cleared and rebuilt on every physics step, so leaving the ground is noticed
        // within one step.
        m_Grounded = false;

        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < colliders.Length; i++)
        {
            // The player's own collider is skipped in case it sits on a ground layer.
            if (colliders[i].gameObject != gameObject)
            {
                m_Grounded = true; //Se actualiza el estado a grounded cuando se el player esté sobre el suelo
                // OnLandEvent fires only on the step where ground contact begins.
                if (!wasGrounded)
                    OnLandEvent.Invoke(); //Si el player acaba de saltar, se ejecuta el método que establecía los estados a false
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(m_GroundCheck.position, k_GroundedRadius);
    }

    public void Move(float move, bool crouch, bool jump)
    {
        if (!crouch)
        {
            // Something overhead forces a crouch, so the player cannot stand up under a low
            // ceiling.
            if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround)) //Se comrpueba si hay algún collider en la detección del techo
            {
                crouch = true;
            }
        }

        if (m_Grounded || m_AirControl) //Se comprueba si se está tocando el suelo o se tiene cotnrol aéreo
        {
            if (crouch)
            {
                if (!m_wasCrouching)
                {
                    m_wasCrouching = true;
                    OnCrouchEvent.Invoke(true);
                }
                // Crouching scales the speed, e.g. 0.8 * 0.36 = 0.288.
                move *= m_CrouchSpeed;

                if (m_CrouchDisableCollider != null)
                    m_CrouchDisableCollider.enabled = false;
            }
            else
            {
                if (m_CrouchDisableCollider != null)
                    m_CrouchDisableCollider.enabled = true;

                if (m_wasCrouching)
                {
                    m_wasCrouching = false;
                    OnCrouchEvent.Invoke(false);
                }
            }
            // From PlayerMovement, full input with a 0.02 s step gives move = 40 * 0.02 = 0.8, so
            // the target is 8 units per second. Vertical speed is kept so that gravity and jumps
            // are untouched.
            Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y); //El movimiento del rigidbody es horizontal y además se le da a la velocidad de este el valor de la velocidad vertical para que no varíe
            // m_Velocity holds SmoothDamp's running state and must persist between calls.
            m_Rigidbody2D.velocity = Vector3.SmoothDamp(m_Rigidbody2D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);


            if (move > 0 && !m_FacingRight)
            {
                Flip();
            }
            else if (move < 0 && m_FacingRight)
            {
                Flip();
            }
        }
        if (m_Grounded && jump) //Se comprueba si se está tocando el suelo y será true si el player pulsa el botón de salto
        {
            // Clearing grounded at once blocks a second jump before the next ground check.
            m_Grounded = false;
            m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce));
            
            if(groundJumpSound==true) //Para saber si es un salto del player o encima de un corazón
                SoundManagerScript.PlaySound("Jump");
            else
                SoundManagerScript.PlaySound("JumpHeart");
        }
    }

    private void Flip()
    {
        //Se cambia el estado de dirección
        m_FacingRight = !m_FacingRight;

        //Se aplica la rotación
        Vector3 theScale = transform.localScale;
        // Mirroring the scale also mirrors child transforms such as the ground and ceiling checks.
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void Death()
    {
        SoundManagerScript.PlaySound("Death");

        anim.SetTrigger("Death");
        // The 0.4 s delay lets the death animation start before the object is switched off.
        Invoke("DisablePlayer",.4f);
    }

    private void DisablePlayer() //Al player se le desactiva para que se ejecute la animación de muerte
    {
        gameObject.SetActive(false);
        
    }

    private void OnCollisionEnter2D(Collision2D collision) //Método para saber el sonido del salto
    {
        // The ray goes 1 unit down from the pivot. The heart is only detected if its layer is in
        // m_WhatIsGround. When nothing is hit, the previous jump sound choice stays.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 1f, m_WhatIsGround); //Crea un rayo que detecta si está sobre el suelo o sobre un corazón
        if (hit)
        {
            if (hit.transform.tag == "Heart")
                groundJumpSound = false;
            else
                groundJumpSound = true;

        }
    }
}
