// Stand-in for Lean Touch, whose namespace CameraManager names.
namespace Lean.Touch;
