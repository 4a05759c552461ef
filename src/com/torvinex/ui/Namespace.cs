// UIConfig imports com.torvinex.ui; this declaration keeps that import valid while the namespace
// holds no types of its own.
namespace com.torvinex.ui
{
}
