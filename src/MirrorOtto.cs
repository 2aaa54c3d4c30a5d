using UnityEngine;

public class MirrorOtto : MonoBehaviour
{
    //VARIABLES COMUNES
    //Buena practica: Siempre inicializar las variables

    //Obtengo ref del componente Animator
    //Siempre q use Animator tengo q inicializar antes la ref
    public static Animator anim = default;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public static void animationAxis(string direction, float axis)
    {
        anim.SetFloat(direction, axis);
    }

    public static void animarInteger(int status)
    {
        anim.SetInteger("status", status);
    }
}
