/*
 * Declares a recyclable object type that adds no behavior to BMRecycler.
 */
using UnityEngine;

public class Pick : BMRecycler
{
	
}
