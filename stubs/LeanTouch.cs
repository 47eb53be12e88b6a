// Stand-in for Lean Touch: CameraManager only names its namespace.
namespace Lean.Touch {
}
