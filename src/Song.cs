/*
 * Serializable data holding a song's name, audio track clips and text asset.
 */
using System;
using UnityEngine;

[Serializable]
public class Song
{
	public AudioClip[] tracks;

	public TextAsset txtFile;

	public string name;
}
