/*
 * Holds a single private list whose entries are ChannelInformation arrays.
 */
using System.Collections.Generic;

namespace com.Lorvabex.DataLogViewer.Core.Features {
    class ConditionalFeature {
        List<ChannelInformation[]> m_orList = new List<ChannelInformation[]>();
    }
}
