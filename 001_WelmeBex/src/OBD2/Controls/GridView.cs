using WelmeBex.Utilities;

namespace WelmeBex.OBD2.Controls
{
}
