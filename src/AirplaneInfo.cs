/*
 * Serializable store data for one plane: the store texture name, display name, generation and
 * free-version flag.
 */
using UnityEngine;
using System;

[Serializable]
public class AirplaneInfo{
	public string storeTextureName;
	public string pName;
	public Airplane.Generation generation;
	public bool freeVersion;
}
