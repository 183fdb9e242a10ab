using Garlelio.Core.Communication.MQTT.Hub;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;

namespace Garlelio.Managers.Tests;

public class AuthManagerTests
{
    /// <summary>
    /// Holds an address already, so AuthManager never looks one up outside this machine.
    /// </summary>
    private sealed class LocalAddress : IIPAddressService
    {
        public string PublicIPAddress => "127.0.0.1";
        public Task<string> GetIPAddressAsync() => Task.FromResult(PublicIPAddress);
    }

    [Fact]
    public async Task LogonSendsTheEncryptedLoginAndRaisesLoginMessageReceivedWithTheReply()
    {
        await using var hub = await HubSession.StartAsync(h => h.AddUser("tester@example.com", "s3cret!", verified: true));
        var manager = new AuthManager(hub.Toolkit, new AuthHubService(hub.Mqtt), new LocalAddress());
        // RunContinuationsAsynchronously keeps the test's continuation off the thread that raises
        // LoginMessageReceived.
        var reply = new TaskCompletionSource<UserLogonResponseEntity>(TaskCreationOptions.RunContinuationsAsynchronously);
        manager.LoginMessageReceived += (_, e) => reply.TrySetResult(e);

        // The user id is sent in upper case. The reply returns it as sent, while Email comes back
        // in the stored lower case, so the hub matches the user regardless of case.
        var request = new UserLogonRequestEntity { UserId = "TESTER@EXAMPLE.COM", Password = "s3cret!", App = "and", Env = "mob" };
        await manager.LogonAsync(request);

        // WhenAny with a 10-second delay turns a lost reply into a failed assertion instead of a
        // hang.
        Assert.Same(reply.Task, await Task.WhenAny(reply.Task, Task.Delay(10000)));
        var response = await reply.Task;
        // The hub decrypts PwdE and compares it with the stored password.
        Assert.True(response.IsSuccess, response.Message);
        Assert.Equal("TESTER@EXAMPLE.COM", response.UserId);
        Assert.Equal("tester@example.com", response.Email);
        Assert.NotEmpty(response.Roles);
        // After LogonAsync returns, the request's Password is empty.
        Assert.Equal("", request.Password);
    }
}
