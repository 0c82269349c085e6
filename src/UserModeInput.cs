/// <summary>
/// Режим работы с загруженной 3D-моделью, который рассылается через OnSetUserManipulation3DModel.
/// </summary>
public enum UserModeInput
{
	None,
	Disabled,
	Moving,
	Rotating,
	SelectedSubObjects,
	SelectedSubObject,
	DeleteSelectedObjects,
	EnableCollisionSelectSubObject,
	DisableCollisionSelectSubObject,
	EnableVisibleSelectSubObject,
	DisableVisibleSelectSubObject
}
