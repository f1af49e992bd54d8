/// <summary>
/// Lists the two kinds of camera capture: a thumbnail or a full-size photo.
/// </summary>
public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}
