/*
 * Every half second, once the particle system and its children have stopped, deactivates or
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Restarts on every enable, so a reused object is watched again.
		StartCoroutine( "CheckIfAlive" );
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while( ps != null )
		{
			yield return new WaitForSeconds( 0.5f );
			
			if( !ps.IsAlive( true ) )
			{
				if( OnlyDeactivate )
				{
					gameObject.SetActive( false );
				}
				else
					GameObject.Destroy( gameObject );
				
				break;
			}
		}
	}
}
