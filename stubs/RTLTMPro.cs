// Stand-in for the RTLTMPro package: a right-to-left TextMesh Pro text that keeps its string as
// given.
using TMPro;

namespace RTLTMPro
{
    public class RTLTextMeshPro : TextMeshProUGUI { }
}
