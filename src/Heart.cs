using UnityEngine;

/// <summary>
/// The balloon tied to the player. It toggles between a floating balloon and a falling stone, and
/// it kills or is killed on contact.
/// </summary>
public class Heart : MonoBehaviour
{
    private Animator anim; //Para las animaciones del corazón (globo)
    private Rigidbody2D rb2d;
    private SpringJoint2D springJoint2D; //Para crear la cuerda
    private bool stoneState; //Para saber si ahora mismo tiene la forma de piedra
    [SerializeField] PhysicsMaterial2D bouncingMaterial; //Material del rigidbody que permite que rebote
    [SerializeField] PhysicsMaterial2D noBouncingMaterial; //Material del rigidbody que no permite que rebote

    private void Awake()
    {
        // rb2d is fetched here because OnEnable runs before Start and needs it.
        rb2d = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Runs on every activation, including respawn, so the heart always comes back as a balloon.
    /// </summary>
    private void OnEnable() //Se inicializan las variables
    {
        stoneState = false;
        rb2d.gravityScale = 0; //No tendrá gravedad
        rb2d.sharedMaterial = bouncingMaterial; //Tendrá el material que le permite rebotar
        // The first growth comes after 5 s, then every 10 s of scaled time, so there is none
        // during pause.
        InvokeRepeating("LengthenRope", 5, 10); //Después de 5 segundos de la reactivación del corazón se llama al método 'LengthenRope' para que alargue la cuerda
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        springJoint2D = GetComponent<SpringJoint2D>();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Z)) //Input para transformar el corazón en piedra
        {
            if(stoneState==false) //Si está en estado de globo
            {
                SoundManagerScript.PlaySound("Stone"); //Sonido de transformar en piedra
                rb2d.gravityScale = 3; //Se le da gravedad
                rb2d.sharedMaterial = noBouncingMaterial; //No puede rebotar
            }
            else
            {
                SoundManagerScript.PlaySound("Heart"); //Sonido de transformar en globo
                rb2d.gravityScale = 0; //Se quita la gravedad
                rb2d.sharedMaterial = bouncingMaterial; //Y vuelve a poder rebotar con materiales
            }
            stoneState = !stoneState; //Se actualiza el estado
            anim.SetBool("Stone", stoneState); //Y se actualiza la animación
            
        }
        if (Input.GetKeyDown(KeyCode.X)) //Input para que el jugador acorte la longitud de la cuerda
        {
            // Steps of 0.5 stop at 0.5, e.g. 1.0 becomes 0.5 and then no more.
            if (springJoint2D.distance > 0.5f) //Solo se pueden acortar si la longitud actual es mayor a la mínima
            {
                SoundManagerScript.PlaySound("CutRope");
                springJoint2D.distance -= 0.5f;
            }
            // The text is refreshed even when the length did not change.
            UIManager.Instance.NewRopeLength(springJoint2D.distance); //Se actualiza el texto de la longitud de la cuerda
            
        }
    }

    public void LengthenRope() //Se alarga la cuerda
    {
        // Growth stops at 10, e.g. 9.5 becomes 10.
        if (springJoint2D.distance < 10f) //Solo se podrá alargar hasta una longitud máxima de 10
        {
            SoundManagerScript.PlaySound("RopeLengthening");
            springJoint2D.distance += 0.5f;
        }
        UIManager.Instance.NewRopeLength(springJoint2D.distance); //Se actualiza el texto de la longitud de la cuerda
    }

    private void OnCollisionEnter2D(Collision2D collision) //Para matar al enemigo con la piedra o bien morir por rebotar contra enemigo
    {
        
        // In stone form the enemy dies, and as a balloon the player dies. Every object tagged
        // Enemy needs an Enemy component.
        if(collision.gameObject.CompareTag("Enemy") && stoneState == true)
            collision.gameObject.GetComponent<Enemy>().Death();
        else if(collision.gameObject.CompareTag("Enemy") && stoneState == false)
            GameManager.Instance.PlayerDeath();
    }

    private void OnTriggerEnter2D(Collider2D collision) //Para matar con el agua o para terminar el nivel
    {
        if (collision.gameObject.CompareTag("Water"))
            GameManager.Instance.PlayerDeath();

        if(collision.gameObject.CompareTag("End")) //Si el corazon entra en el final del nivel se comprueba si se mató al enemigo para llamar a llamar al final bueno o al final malo
        {
            // No enemy killed gives the good ending, and any kill gives the bad one.
            if(GameManager.Instance.enemyKill==false)
            {
                GameManager.Instance.GoodEnding();
            }
            else
            {
                GameManager.Instance.BadEnding();
            }
        }
    }
}
