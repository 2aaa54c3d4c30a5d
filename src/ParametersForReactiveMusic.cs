/*
 * Inspector data read by Music's Event_StartPart, Event_UnmuteLayer and Event_MuteLayer: the
 * layers to start unmuted or fade, and the part to start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParametersForReactiveMusic : MonoBehaviour 
{
	[Header("Use it only if this gameObject must alter the music!"), Tooltip("Especificar las capas que serán afectadas. Se usa tanto para fadeIn, fadeOut o StartPart()"), SerializeField]
	public List<int> layers;
	[Tooltip("Especificar la parte a inicializar. Sólo es necesario si se usa Event_StartPart()."), SerializeField]
	public int part;
}
