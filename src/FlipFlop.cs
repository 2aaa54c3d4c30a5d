using UnityEngine;

/// <summary>
/// Mirrors the sprite horizontally from keyboard state.
/// </summary>
public class FlipFlop : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    bool lookingleft;

    bool canMove = true;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        //Si el personaje al ser creado gira hacia la izquierda
        if (Input.GetKeyUp(KeyCode.A))
        {

            lookingleft = true;

        }

        //Al presionar W, D o S con la "A" no presionada...
        if (Input.anyKey && !Input.GetKeyUp(KeyCode.A))
        {
            //Hará Flop
            Flop();
        }

        //Actualización flip
        if (lookingleft && canMove)
        {

            // Flip runs only while both lookingleft and canMove are true.
            Flip();
        }

        if (lookingleft == true && canMove == true)
        {
            Flip();
        }

    }



    //Flop
    void Flop()
    {
        //Debe mirar a la derecha
        spriteRenderer.flipX = false;
        print("Estoy en Flop");

        lookingleft = false;
    }


    void Flip()
    {
        spriteRenderer.flipX = true;
        print("Estoy en Flip");
    }
}
