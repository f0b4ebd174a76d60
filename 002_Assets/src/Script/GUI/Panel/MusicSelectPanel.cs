using System;

/// <summary>
/// The music selection panel: it tells the audio when it opens and closes (the menu music stops meanwhile) and when
/// the sample of a music is to be played or stopped.
/// </summary>
public class MusicSelectPanel : ElvizoPanel
{
	public Action<MusicType> OnPlaySample = (MusicType type) => { };
	public Action<MusicType> OnStopSample = (MusicType type) => { };
	public Action onMusicSelectOpened = () => { };
	public Action onMusicSelectClosed = () => { };

	protected override void Awake()
	{
		base.Awake();

		onPreOpenedAction.AddListener(() => { onMusicSelectOpened(); });
		onPreWillClosedAction.AddListener(() => { onMusicSelectClosed(); });
	}
}
