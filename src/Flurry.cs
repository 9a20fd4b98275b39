/*
 * Both static logEvent overloads have empty bodies, so calls record nothing; the key fields are
 * only stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flurry : MonoBehaviour
{
	public string						androidKey;
	public string 						iosKey;

	private string						key;

	public static void logEvent(string log)
	{
	}
	
	public static void logEvent(string log, Dictionary<string, string> parameters)
	{
	}
}
