using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game (design.md J1-J20), run as the host runs it.</summary>
public class Jobs
{
    [Fact]
    public void J20_BatchAndPluginTypesAnswerTheirPublicCalls()
    {
        Assert.True(new Batch.Application("app", true).HasScheme());
        Assert.False(new Batch.Application("app", true).HasBundleId());
        Assert.False(new Batch.CodeErrorInfo(Batch.CodeErrorInfoType.SERVER_ERROR, new List<Batch.Application>()).HasMissingApplications());
        Assert.True(new Batch.CodeErrorInfo(Batch.CodeErrorInfoType.OFFER_CAPPED, new List<Batch.Application> { new Batch.Application() }).HasMissingApplications());
        Assert.True(new Batch.Feature("f", null, null, 0).IsLifetime());
        Assert.False(new Batch.Feature("f", "bundle", "v", 3600).IsLifetime());
        Assert.True(new Batch.Feature("f", "bundle", "v", 3600).IsInBundle());
        Assert.Throws<ArgumentNullException>(() => new Batch.Resource(null, "bundle", 2));
        Assert.Equal(3, (int)(Batch.AndroidNotificationType.Sound | Batch.AndroidNotificationType.Vibrate));
        Assert.Equal("0.9.11", GooglePlayGames.PluginVersion.VersionString);
        Assert.Equal("no", new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "no" }.Message);
        var client = new GooglePlayGames.Native.UnsupportedAppStateClient("not on this device");
        Assert.Equal("not on this device", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
        Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null));
        Assert.Throws<ArgumentNullException>(() => new GooglePlayGames.Native.UnsupportedAppStateClient(null));
    }
}
