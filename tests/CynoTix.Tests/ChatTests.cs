/*
 * Drives the helpdesk chat end to end. A resident and an agent sign in through HTTP clients, and
 * each also opens a SignalR connection to chatHub keyed by its chat id. The tests then check live
 * delivery, the waiting list, seen flags and the rendered chat pages. Hub calls run in-process
 * over long polling against the TestServer. Seeded rows stay in the shared database, so checks use
 * unique chat ids, and the one count is taken just before the action it measures.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using CynoTix.Models;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class ChatTests
    {
        private readonly AppFactory _app;

        public ChatTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// The hub learns who is connecting only from the chatId query value; no cookie from the
        /// signed-in HTTP clients travels with it. Long polling keeps every request on the
        /// TestServer handler given by CreateHandler.
        /// </summary>
        private async Task<HubConnection> Connect(string chatId)
        {
            var hub = new HubConnectionBuilder().WithUrl(new Uri(_app.Server.BaseAddress, "chatHub?chatId=" + chatId), o =>
            {
                o.HttpMessageHandlerFactory = _ => _app.Server.CreateHandler();
                o.Transports = HttpTransportType.LongPolling;
            }).Build();
            await hub.StartAsync();
            // The server reads calls only after OnConnectedAsync, so this returns once the user is recorded online.
            await hub.InvokeAsync("MessagesSeen", "");
            return hub;
        }

        /// <summary>
        /// TrySetResult keeps the first ReceiveMessage and ignores later ones, so each source
        /// answers one message; it must be registered before the send it waits for.
        /// </summary>
        private static TaskCompletionSource<ChatHistory.ChatModel> Receive(HubConnection hub)
        {
            var received = new TaskCompletionSource<ChatHistory.ChatModel>();
            hub.On<ChatHistory.ChatModel>("ReceiveMessage", m => received.TrySetResult(m));
            return received;
        }

        [Fact]
        public async Task R11_A7_ResidentAndAgentChatLiveAndKeepHistory()
        {
            _app.Seed(db =>
            {
                db.CustomerDetail.Add(new CustomerDetails { FirstName = "Rita", LastName = "Mokoena", DOB = "1990-01-01", Email = "rita@example.com", PhoneNumber = "0715550011", OTP = "4321", IsVerified = true, ChatId = "chatrita", UserRole = UserRole.Customer });
                db.CustomerDetail.Add(new CustomerDetails { FirstName = "Alan", LastName = "Desk", Email = "alan@desk.example", OTP = "pw11", IsVerified = true, ChatId = "chatalan", UserRole = UserRole.Helpdesk });
            });
            var resident = _app.CreateClient();
            await resident.PostAsync("/SelfService/Login", new FormUrlEncodedContent(new Dictionary<string, string> { ["Mobile"] = "0715550011", ["OTP"] = "4321" }));
            var agent = _app.CreateClient();
            var login = await agent.PostAsJsonAsync("/SelfService/HelpdeskLogin", new { Email = "alan@desk.example", Password = "pw11" });
            Assert.Equal(200, (await login.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            // The agent's main chat page is addressed by this numeric Id, not by the chat id.
            var residentId = _app.Query(db => db.CustomerDetail.Single(a => a.ChatId == "chatrita").Id);

            await using var residentHub = await Connect("chatrita");
            await using var agentHub = await Connect("chatalan");
            var residentGot = Receive(residentHub);
            var agentGot = Receive(agentHub);
            // Before acceptance the waiting list shows the resident's chat id but not the agent's
            // own.
            Assert.Contains("chatrita", await agent.GetStringAsync("/SelfServiceAdmin/ChatNotification"));
            Assert.DoesNotContain("chatalan", await agent.GetStringAsync("/SelfServiceAdmin/ChatNotification"));
            var accepted = await agent.PostAsync("/SelfServiceAdmin/AcceptingChat", new FormUrlEncodedContent(new Dictionary<string, string> { ["ChatId"] = "chatrita" }));
            Assert.Equal(200, (await accepted.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());

            // SendMessage returns the stored message; its ChatId is the row Id in
            // UserChatHistorys, used again below to check the seen flag.
            var sent = await agentHub.InvokeAsync<ChatHistory.ChatModel>("SendMessage", "chatrita", "Hello Rita, how can I help");
            Assert.True(sent.ChatId > 0);
            var live = await residentGot.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("chatalan", "Hello Rita, how can I help"), (live.SenderId, live.Message));
            // Once accepted and answered, the resident has left the waiting list.
            Assert.DoesNotContain("chatrita", await agent.GetStringAsync("/SelfServiceAdmin/ChatNotification"));

            // An empty recipient from the resident still reaches the agent who accepted the chat.
            await residentHub.InvokeAsync<ChatHistory.ChatModel>("SendMessage", "", "My meter is broken");
            var answer = await agentGot.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("chatrita", "Rita Mokoena"), (answer.SenderId, answer.SenderName));
            // The resident marks messages from the agent's chat id as seen, so the agent's first
            // message row must now have IsSeen set.
            await residentHub.InvokeAsync("MessagesSeen", "chatalan");
            Assert.True(_app.Query(db => db.UserChatHistorys.Single(a => a.Id == sent.ChatId).IsSeen));

            var chatList = await agent.GetStringAsync("/SelfServiceAdmin/HelpdeskChatList");
            Assert.Contains("0715550011", chatList);
            // Rita is both in the agent's chat history and online with the agent: she is listed once.
            Assert.Single(Regex.Matches(chatList, "rita@example.com"));
            var main = await agent.GetStringAsync("/SelfServiceAdmin/HelpdeskMainChat?recievingID=" + residentId);
            Assert.Contains("Hello Rita, how can I help", main);
            Assert.Contains("My meter is broken", main);
            Assert.Contains("Choose a chat", await agent.GetStringAsync("/SelfServiceAdmin/LoadHelpdeskNull"));
            Assert.Contains("chatalan", await agent.GetStringAsync("/SelfServiceAdmin/HelpdeskChat"));
            var history = await resident.GetStringAsync("/SelfService/LoadChat");
            Assert.Contains("Hello Rita, how can I help", history);
            Assert.Contains("My meter is broken", history);
        }

        [Fact]
        public async Task ChatHub_MessageToUnknownChatIdIsNotStored()
        {
            _app.Seed(db => db.CustomerDetail.Add(new CustomerDetails { FirstName = "Bea", LastName = "Desk", Email = "bea@desk.example", OTP = "pw12", IsVerified = true, ChatId = "chatbea", UserRole = UserRole.Helpdesk }));
            await using var agentHub = await Connect("chatbea");
            // Counted after connecting, and tests in one xunit collection never run in parallel,
            // so only the send below could change it.
            var count = _app.Query(db => db.UserChatHistorys.Count());

            var sent = await agentHub.InvokeAsync<ChatHistory.ChatModel>("SendMessage", "nobody", "Anyone there");
            // An unknown recipient gives back a message whose ChatId is 0 and writes no row.
            Assert.Equal(0, sent.ChatId);
            Assert.Equal(count, _app.Query(db => db.UserChatHistorys.Count()));
        }
    }
}
