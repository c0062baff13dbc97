/*
 * Unity component class declaring one static method with an empty body.
 */
using UnityEngine;

public class SecurityUtils : MonoBehaviour
{
	public static void Decod()
	{

    }

}
