// RuntimeStandIn: a plain stand-in for the runtime host program (and its launcher), which this
// machine lacks. It is not the runtime: it renders nothing and launches no program. It keeps a
// model (connections by uuid, subscriptions, channels, applications, windows, views) and answers
// each action of the ZenroRio library from that model and the input: an ack with data it computed,
// or a nak with a reason; an action it doesn't know is refused.
//
// Started as the launcher: RuntimeStandIn --config=<manifest file> --runtime-information-channel-v6=<pipe name>
// One stand-in runs per (version, security realm): a second launch hands its pipe name to the running
// one and exits. It exits when its last WebSocket connection closes (or after 60 s without any).
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    static class Program
    {
        static readonly TimeSpan IdleLimit = TimeSpan.FromSeconds(60);

        static string version;
        static string securityRealm;
        static int port;
        static int expected; // handshakes done whose WebSocket connection hasn't come yet
        static int connected; // 1 once a WebSocket connection came
        static Mutex instanceLock; // held while a launch looks for a running stand-in, and while this one stops
        static readonly object sync = new();
        static NamedPipeServerStream handOffs;
        static bool closing;

        static async Task<int> Main(string[] args)
        {
            var config = Argument(args, "--config=");
            var pipeName = Argument(args, "--runtime-information-channel-v6=");
            if (config == null || pipeName == null)
            {
                Console.Error.WriteLine("usage: RuntimeStandIn --config=<manifest file> --runtime-information-channel-v6=<pipe name>");
                return 2;
            }
            var runtime = JObject.Parse(File.ReadAllText(config))["runtime"] as JObject ?? new JObject();
            version = (string)runtime["version"];
            var realm = Regex.Match((string)runtime["arguments"] ?? "", @"--security-realm=(\S+)");
            securityRealm = realm.Success ? realm.Groups[1].Value : null;

            var instanceName = $"zenrorio-standin-{version}-{securityRealm}";
            instanceLock = new Mutex(false, instanceName);
            Lock();
            try
            {
                if (HandOff(instanceName, pipeName))
                    return 0;
                handOffs = NewHandOffServer(instanceName);
            }
            finally
            {
                instanceLock.ReleaseMutex();
            }

            Core.Register();
            Channels.Register();
            Entities.Register();

            var app = await StartServer();
            Interlocked.Increment(ref expected);
            _ = Task.Run(() => Handshake(pipeName));
            new Thread(() => ServeHandOffs(instanceName)) { IsBackground = true }.Start();

            var idleSince = DateTime.UtcNow;
            while (!(Idle(idleSince) && Close(idleSince)))
            {
                await Task.Delay(250);
                if (Connection.Count > 0)
                    idleSince = DateTime.UtcNow;
            }
            await app.StopAsync();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>No connection open, and none expected (or none for a minute).</summary>
        static bool Idle(DateTime idleSince)
        {
            return Connection.Count == 0
                && ((Volatile.Read(ref connected) == 1 && Volatile.Read(ref expected) == 0) || DateTime.UtcNow - idleSince > IdleLimit);
        }

        /// <summary>Stops taking hand-offs if still idle; a launch that comes after starts a stand-in of its own.</summary>
        static bool Close(DateTime idleSince)
        {
            Lock();
            try
            {
                lock (sync)
                {
                    if (!Idle(idleSince))
                        return false;
                    closing = true;
                    handOffs?.Dispose();
                    return true;
                }
            }
            finally
            {
                instanceLock.ReleaseMutex();
            }
        }

        static void Lock()
        {
            try
            {
                instanceLock.WaitOne();
            }
            catch (AbandonedMutexException)
            {
            }
        }

        static string Argument(string[] args, string prefix)
        {
            return args.Where(a => a.StartsWith(prefix, StringComparison.Ordinal)).Select(a => a.Substring(prefix.Length)).FirstOrDefault();
        }

        /// <summary>Gives the pipe name to the stand-in already running for this version and realm, if there is one.</summary>
        static bool HandOff(string instanceName, string pipeName)
        {
            try
            {
                using var pipe = new NamedPipeClientStream(".", instanceName, PipeDirection.InOut);
                pipe.Connect(300);
                var bytes = Encoding.UTF8.GetBytes(pipeName + "\n");
                pipe.Write(bytes, 0, bytes.Length);
                pipe.Flush();
                // The running stand-in answers one byte once it has taken the pipe name.
                var taken = pipe.ReadAsync(new byte[1], 0, 1);
                return taken.Wait(5000) && taken.Result == 1;
            }
            catch (Exception e) when (e is TimeoutException || e is IOException || e is AggregateException)
            {
                return false;
            }
        }

        static NamedPipeServerStream NewHandOffServer(string instanceName)
        {
            return new NamedPipeServerStream(instanceName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }

        /// <summary>Takes the pipe names of later launches and does their handshakes.</summary>
        static void ServeHandOffs(string instanceName)
        {
            try
            {
                var server = handOffs;
                while (true)
                {
                    server.WaitForConnection();
                    var next = NewHandOffServer(instanceName); // listening on while this one reads
                    using (server)
                    {
                        var pipeName = new StreamReader(server, Encoding.UTF8).ReadLine();
                        lock (sync)
                        {
                            if (closing)
                            {
                                next.Dispose();
                                return;
                            }
                            handOffs = next;
                            if (!string.IsNullOrEmpty(pipeName))
                                Interlocked.Increment(ref expected);
                        }
                        if (!string.IsNullOrEmpty(pipeName))
                        {
                            server.WriteByte(1);
                            server.Flush();
                            Task.Run(() => Handshake(pipeName));
                        }
                    }
                    server = next;
                }
            }
            catch (Exception e)
            {
                // Disposing the server at exit ends the wait.
                if (!closing)
                    Console.Error.WriteLine($"RuntimeStandIn: hand-offs stopped: {e.Message}");
            }
        }

        static async Task<WebApplication> StartServer()
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, 0));
            var app = builder.Build();
            app.UseWebSockets();
            app.Run(async context =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    return;
                }
                var socket = await context.WebSockets.AcceptWebSocketAsync();
                Volatile.Write(ref connected, 1);
                if (Interlocked.Decrement(ref expected) < 0)
                    Interlocked.Increment(ref expected);
                await new Connection(socket).Run();
            });
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            port = new Uri(address).Port;
            return app;
        }

        /// <summary>
        /// The discovery handshake (counted in <see cref="expected"/> by the caller) on the library's pipe chrome.&lt;pipe name&gt;: hello with our process id,
        /// the library's hello, then the runtime-information message.
        /// Frames: int32 payload size, int32 type (1 hello: int32 process id; 2 string: UTF-8 JSON), payload.
        /// </summary>
        static void Handshake(string pipeName)
        {
            try
            {
                using var pipe = new NamedPipeClientStream(".", "chrome." + pipeName, PipeDirection.InOut);
                pipe.Connect(10000);
                var writer = new BinaryWriter(pipe);
                var reader = new BinaryReader(pipe);
                writer.Write(4);
                writer.Write(1);
                writer.Write(Environment.ProcessId);
                writer.Flush();
                var size = reader.ReadInt32();
                var type = reader.ReadInt32();
                reader.ReadBytes(size);
                if (type != 1)
                    throw new IOException($"Expected a hello message, got type {type}");
                var information = new JObject
                {
                    ["action"] = "runtime-information",
                    ["payload"] = new JObject
                    {
                        // The stand-in plays the version it was asked for.
                        ["version"] = version,
                        ["requestedVersion"] = version,
                        ["securityRealm"] = securityRealm,
                        ["port"] = port
                    }
                };
                var bytes = Encoding.UTF8.GetBytes(information.ToString(Formatting.None));
                writer.Write(bytes.Length);
                writer.Write(2);
                writer.Write(bytes);
                writer.Flush();
            }
            catch (Exception e)
            {
                Interlocked.Decrement(ref expected);
                Console.Error.WriteLine($"RuntimeStandIn: handshake on {pipeName} failed: {e.Message}");
            }
        }
    }
}
