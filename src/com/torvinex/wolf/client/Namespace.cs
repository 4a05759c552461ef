// The config records import com.torvinex.wolf.client (the client-side game types such as building
// charges live there); this declaration keeps that import valid for code built without them.
namespace com.torvinex.wolf.client
{
}
