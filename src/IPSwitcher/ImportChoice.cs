/*
 * Three choices, import, update or skip, for handling an item.
 */
using System.Windows.Forms;

namespace IPSwitcher
{
    enum ImportChoice
    {
        import,
        update,
        skip
    }
}
