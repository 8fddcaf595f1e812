/*
 * Plays a VideoResource when its view loads, preferring one passed in the load parameters over the
 * one set in the inspector.
 */
using System.Collections.Generic;
using TelraTia;
using TelraTia.VideoResources;
using TelraTia.ViewManager;
using UnityEngine;

/// <summary>
/// Helper class to make it easy to play a custom video resource.
/// </summary>
public class VideoView : View
{
	#region Constants
	public const string VIDEO_RESOURCE_KEY = "VIDEO_RESOURCE";
	#endregion Constants

	#region Protected Fields
	/// <summary>
	/// The video resource.
	/// </summary>
	[SerializeField]
	protected VideoResource m_VideoResource;
	#endregion Protected Fields
	
	#region Public Methods
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		if (parameters.ContainsKey(VIDEO_RESOURCE_KEY))
		{
			// The as cast gives null for a value of another type, which Play then logs as an error
			// instead of playing.
			m_VideoResource = parameters[VIDEO_RESOURCE_KEY] as VideoResource;
		}

		Play(m_VideoResource);
	}
	#endregion Public Methods

	#region Protected Methods
	protected virtual void Play(VideoResource resource)
	{
		if( resource == null )
		{
			Debug.LogError("VideoResource is null.", this.gameObject);
			return;
		}	
		
		// Hands the resource to NativeMoviePlayer with null as the second argument.
		NativeMoviePlayer.Play(resource, null);
	}
	#endregion Protected Methods
}
