/*
 * Component whose Start and Update callbacks are empty, so it has no behaviour.
 */
using UnityEngine;

public class TreeParticles : MonoBehaviour 
{
	void Start ()
	{
	
	}

	void Update()
	{

	}

}
