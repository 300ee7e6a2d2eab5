/*
 * Holds one global env value of type environment, readable and writable from anywhere.
 */
using UnityEngine;

public static class GameConfig
{
	public static environment env;
}
