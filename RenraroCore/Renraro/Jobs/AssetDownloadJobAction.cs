using System;
using System.Collections.Generic;
using Renraro.Assets;

namespace Renraro.Jobs
{
    public class AssetDownloadJobAction : JobAction_Base
    {
        public AssetDownloadJobAction() : base(JobActionType.AssetDownload)
        {
        }

        public List<Guid> AssetIds { get; set; } = new List<Guid>();
        public AssetDownloadParameters Parameters { get; set; } = new AssetDownloadParameters();
    }
}
