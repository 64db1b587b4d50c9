/*
 * Kinds of damage a hit carries; HPHandler's fire deals Enviroment.
 */
using UnityEngine;

public enum DamageType : byte
{
	Enviroment,
	Person,
	None
}
