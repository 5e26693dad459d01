/*
 * Carries a pool name, a name and a number as public component data.
 */
using UnityEngine;

public class BlocksAsset_Info : MonoBehaviour 
{
	public string poolName ;
	public string name ;
	public int num ;
	
}
