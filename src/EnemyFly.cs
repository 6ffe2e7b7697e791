using UnityEngine;

/// <summary>
/// Patrols between minPos and maxPos on the world x axis.
/// </summary>
public class EnemyFly : MonoBehaviour
{
    public float speed = 2;
    private bool dirRight = true; //Bool para saber a qué dirección se mueve el enemigo
    public float maxPos; //Máxima posición horizontal a la que puede llegar
    public float minPos; //Mínima posición horizontal a la que puede llegar
    private void Update()
    {
        if (dirRight == true) //Si se mueve a la derecha se traslada hacia la dereca
        {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        }
        else //Si no lo hace hacia la izquierda
        {
            transform.Translate(-Vector2.right * speed * Time.deltaTime);
        }
        //Si al moverse va más a la derecha del máximo o más a la izquierda del mínimo se actualiza el bool y se le da la vuelta al sprite.
        if (transform.position.x >= maxPos) 
        {
            // Bounds are checked after moving, so the enemy can pass maxPos by one frame's step,
            // e.g. 2 * 0.02 = 0.04.
            dirRight = false;
            // Only the sprite is flipped, not the transform, so Translate keeps right as right.
            GetComponent<SpriteRenderer>().flipX = true;
        }
        if (transform.position.x <= minPos) 
        {
            dirRight = true;
            GetComponent<SpriteRenderer>().flipX = false;
        }
    }
}
