/// <summary>
/// Named, embeddable component configured by string parameters and sized, scaled and positioned
/// like a dialog. It has a Start, Suspend, Resume and Stop lifecycle, is given a sound player, a
/// listener and its browser, and can be maximized.
/// </summary>
public interface Pagelet {
	string 		GetName();
	void 		SetName( string name );

	void 		SetConfigParameter( string name, string value );

	float 		GetWidth();
	float 		GetHeight();
	float 		GetAspectRatio();
	void 		SetScale( float scalingFactor );

	void 		SetPosition( float x, float y );

	void 		Start();

	void 		Suspend();
	void 		Resume();

	void 		Stop();

	void 		SetSoundPlayer( SoundPlayer soundPlayer );

	void 		SetPageletListener( PageletListener listener );

	void 		SetBrowser( Browser browser );

	void 		SetMaximized( bool maximized );
}
