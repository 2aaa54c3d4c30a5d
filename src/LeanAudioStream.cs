/*
 * Copies samples from a float array into each audio read buffer, advancing a shared read position
 * that the set-position callback can move.
 */
using UnityEngine;

public class LeanAudioStream
{
	public int position;
	public AudioClip audioClip;
	public float[] audioArr;

	public LeanAudioStream( float[] audioArr )
	{
		this.audioArr = audioArr;
	}

	public void OnAudioRead( float[] data )
	{
		int count = 0;
		while (count<data.Length)
		{
			data[count] = audioArr[position];
			position++;
			count++;
		}
	}

	public void OnAudioSetPosition( int newPosition )
	{
		position = newPosition;
	}
}
