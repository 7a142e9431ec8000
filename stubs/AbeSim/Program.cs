// Stand-in of the abe-sim server: a plain replacement for the robot simulation server that the kitchen
// scripts call, not the real thing. It simulates nothing; it holds the kitchen of kitchen.json in memory,
// answers each command with the keys the scripts read, and prints one line per command it receives.
//
// Usage: AbeSim [PREFIX] [KITCHEN]
//   PREFIX   listening prefix, default http://localhost:54321/ (a bare port number also works);
//            or the environment variable ABESIM_PREFIX.
//   KITCHEN  path of the kitchen file, default kitchen.json beside the program;
//            or the environment variable ABESIM_KITCHEN.
// Requests are POSTed to PREFIX + "abe-sim-command/<command>"; every answer is {"response": {...}}, and an
// error is {"error": "..."} with status 400 (bad body) or 404 (unknown command or object).
//
// Commands of the scripts: to-get-kitchen, to-get-state-updates, to-get-object-constants, to-set-object-pose,
// to-set-joint, to-go-to-pose, to-update-avatar, to-get-location and the orders in the Orders table below.
// Test/host helpers of the stand-in (abe-sim has no such commands):
//   to-add-object    {"name": "tomato1", "object": {"type": ..., "position": [x,y,z], "orientation": [x,y,z,w],
//                     "filename": "./urdf/vegetable.urdf", "at": ..., "fn": {...}}}  adds (or replaces) an object;
//                     the next state updates list it, and Unity then asks its constants.
//   to-remove-object {"name": "tomato1"}  drops an object (not abe or quavovik); the next state updates leave
//                     it out, so Unity destroys it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Links = System.Collections.Generic.Dictionary<string, (string parent, string joint, double[] xyz)>;

namespace AbeSimStandIn
{
    public static class Program
    {
        // How many state updates each step of an order lasts.
        const int StepUpdates = 5;

        // An order: the verb of its action, the request field naming the object acted on, the field naming the
        // tool picked up ("-" for none), then the answer keys as "answerKey=requestField". A field written
        // "@field" answers where that object stands (its "at").
        static readonly Dictionary<string, string[]> Orders = new Dictionary<string, string[]>
        {
            ["to-fetch"] = new[] { "Fetching", "object", "-", "fetchedObject=object" },
            ["to-portion"] = new[] { "Pouring", "containerWithIngredient", "-", "outputContainer=targetContainer", "restContainer=containerWithIngredient" },
            ["to-transfer"] = new[] { "Pouring", "containerWithInputIngredients", "-", "containerWithAllIngredients=targetContainer" },
            ["to-mix"] = new[] { "Mixing", "containerWithInputIngredients", "mixingTool", "containerWithMixture=containerWithInputIngredients" },
            ["to-line"] = new[] { "Lining", "bakingTray", "bakingPaper", "linedBakingTray=bakingTray" },
            ["to-shape"] = new[] { "Shaping", "containerWithDough", "-", "shapedPortionsDestination=destination" },
            ["to-wait"] = new[] { "Waiting", "frames", "-", "frames=frames" },
            ["to-bake"] = new[] { "Baking", "thingToBake", "-", "thingBaked=thingToBake", "outputDestinationContainer=inputDestinationContainer" },
            ["to-sprinkle"] = new[] { "Sprinkling", "object", "toppingContainer", "sprinkledObject=object" },
            ["to-cut"] = new[] { "Cutting", "object", "cuttingTool", "cutObject=object" },
            ["to-beat"] = new[] { "Beating", "containerWithIngredients", "tool", "containerWithIngredientsBeaten=containerWithIngredients" },
            ["to-cover"] = new[] { "Covering", "object", "cover", "coveredObject=object" },
            ["to-flatten"] = new[] { "Flattening", "portion", "flatteningTool", "containerWithFlattenedItems=portion" },
            ["to-flour"] = new[] { "Flouring", "containerToFlour", "ingredientToFlourWith", "flouredContainer=containerToFlour" },
            ["to-bring-to-temperature"] = new[] { "BringingToTemperature", "containerWithIngredients", "-", "containerWithIngredients=containerWithIngredients" },
            ["to-fry"] = new[] { "Frying", "thingToFry", "-", "thingFried=thingToFry" },
            ["to-grease"] = new[] { "Greasing", "containerToGrease", "ingredientToGreaseWith", "greasedContainer=containerToGrease" },
            ["to-grind"] = new[] { "Grinding", "containerWithIngredientsToBeGround", "grindingTool", "containerWithGroundIngredients=containerWithIngredientsToBeGround" },
            ["to-mash"] = new[] { "Mashing", "containerWithInputIngredients", "mashingTool", "mashedIngredient=containerWithInputIngredients" },
            ["to-melt"] = new[] { "Melting", "containerWithInputIngredients", "meltingTool", "containerWithMeltedIngredients=containerWithInputIngredients" },
            ["to-mingle"] = new[] { "Mingling", "containerWithInputIngredients", "minglingTool", "containerWithMixture=containerWithInputIngredients" },
            ["to-peel"] = new[] { "Peeling", "inputIngredient", "peelingTool", "peeledIngredient=inputIngredient", "peelOfIngredient=@inputIngredient" },
            ["to-refrigerate"] = new[] { "Refrigerating", "containerWithIngredients", "-", "containerWithIngredientsAtTemperature=containerWithIngredients" },
            ["to-seed"] = new[] { "Seeding", "inputIngredient", "seedingTool", "seededIngredient=inputIngredient", "seedOfIngredient=@inputIngredient" },
            ["to-preheat-oven"] = new[] { "Preheating", "oven", "-", "preheatedOven=oven" },
            ["to-uncover"] = new[] { "Uncovering", "object", "-", "uncoveredObject=object" },
            ["to-wash"] = new[] { "Washing", "thingToWash", "-", "thingWashed=thingToWash", "outputDestinationContainer=inputDestinationContainer" },
        };

        class Step
        {
            public string Action;
            public string Target;
            public int Left;
        }

        static JObject kitchen;
        static string kitchenDir;
        static readonly Queue<Step> steps = new Queue<Step>();
        static readonly Dictionary<string, Links> urdfCache = new Dictionary<string, Links>();

        public static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ABESIM_PREFIX") ?? "http://localhost:54321/";
            prefix = (prefix.All(char.IsDigit) ? "http://localhost:" + prefix : prefix).TrimEnd('/') + "/";
            string kitchenPath = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("ABESIM_KITCHEN") ?? Path.Combine(AppContext.BaseDirectory, "kitchen.json");
            kitchenPath = Path.GetFullPath(kitchenPath);
            kitchenDir = Path.GetDirectoryName(kitchenPath);
            kitchen = JObject.Parse(File.ReadAllText(kitchenPath));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.Error.WriteLine("abe-sim stand-in: cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("abe-sim stand-in listening on " + prefix + " with " + kitchen.Count + " objects from " + kitchenPath);
            Console.Out.Flush();
            while (true)
            {
                HandleRequest(listener.GetContext());
            }
        }

        static void HandleRequest(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            string command = path.Substring(path.LastIndexOf('/') + 1);
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Console.WriteLine(command + " " + body.Replace("\r", "").Replace("\n", " "));
            Console.Out.Flush();

            int status = 200;
            JToken answer;
            try
            {
                if (!path.EndsWith("/abe-sim-command/" + command))
                {
                    throw new AnswerError(404, "no such path: " + path);
                }
                JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                answer = new JObject { ["response"] = Answer(command, request) };
            }
            catch (AnswerError e)
            {
                status = e.Status;
                answer = new JObject { ["error"] = e.Message };
            }
            catch (Exception e) when (e is JsonException || e is InvalidCastException || e is ArgumentException || e is FormatException)
            {
                status = 400;
                answer = new JObject { ["error"] = "bad body: " + e.Message };
            }
            catch (Exception e)
            {
                status = 500;
                answer = new JObject { ["error"] = "stand-in failed: " + e.Message };
                Console.Error.WriteLine(e);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            try
            {
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The caller gave up (Unity's timeouts); nothing to do.
            }
        }

        class AnswerError : Exception
        {
            public readonly int Status;

            public AnswerError(int status, string message) : base(message)
            {
                Status = status;
            }
        }

        static JToken Answer(string command, JObject request)
        {
            switch (command)
            {
                case "to-get-kitchen":
                    string stateName = (string)request["kitchenStateIn"] ?? "?kitchen-state-1";
                    return new JObject { [stateName] = kitchen.DeepClone() };
                case "to-get-state-updates":
                    return StateUpdates();
                case "to-get-object-constants":
                    return new JObject { ["dispositions"] = Get(Name(request, "object"))["fn"]?.DeepClone() ?? new JObject() };
                case "to-set-object-pose":
                    JObject placed = Get(Name(request, "object"));
                    placed["position"] = Vector(request, "position", 3);
                    if (request["orientation"] != null)
                    {
                        placed["orientation"] = Vector(request, "orientation", 4);
                    }
                    return new JObject { ["object"] = request["object"] };
                case "to-set-joint":
                    SetJoint(Get(Name(request, "object")), Name(request, "joint"), Number(request["position"], "position"));
                    return new JObject { ["object"] = request["object"], ["joint"] = request["joint"], ["position"] = request["position"] };
                case "to-go-to-pose":
                    JArray xy = Vector(request, "position", 2);
                    SetRobotPose("abe", (double)xy[0], (double)xy[1], Number(request["yaw"] ?? 0, "yaw"));
                    return new JObject { ["position"] = xy, ["yaw"] = request["yaw"] };
                case "to-update-avatar":
                    UpdateAvatar(request);
                    return new JObject();
                case "to-get-location":
                    string variable = (string)request["availableLocation"] ?? "?available-location";
                    return new JObject { [variable] = FreeLocation((string)request["type"]), ["kitchenStateOut"] = kitchen.DeepClone() };
                case "to-add-object":
                    string newName = Name(request, "name");
                    if (!(request["object"] is JObject added) || !(added["position"] is JArray) || added["filename"]?.Type != JTokenType.String)
                    {
                        throw new AnswerError(400, "to-add-object needs \"object\" with \"position\" and \"filename\"");
                    }
                    if (added["at"] != null && added["at"].Type != JTokenType.Null && kitchen[(string)added["at"]] == null)
                    {
                        throw new AnswerError(400, "unknown object at " + added["at"]);
                    }
                    added["type"] = added["type"] ?? "Object";
                    added["orientation"] = added["orientation"] ?? new JArray(0, 0, 0, 1);
                    added["fn"] = added["fn"] ?? new JObject();
                    kitchen[newName] = added;
                    return new JObject { ["added"] = newName };
                case "to-remove-object":
                    string gone = Name(request, "name");
                    JObject removed = Get(gone);
                    if (gone == "abe" || gone == "quavovik")
                    {
                        throw new AnswerError(400, "the stand-in keeps " + gone);
                    }
                    kitchen.Remove(gone);
                    foreach (JProperty other in kitchen.Properties().Where(p => (string)p.Value["at"] == gone))
                    {
                        other.Value["at"] = removed["at"];
                    }
                    return new JObject { ["removed"] = gone };
            }
            if (Orders.TryGetValue(command, out string[] order))
            {
                return Order(command, order, request);
            }
            throw new AnswerError(404, "unknown command " + command);
        }

        static JObject Order(string command, string[] order, JObject request)
        {
            string main = FieldValue(request, order[1]) ?? throw new AnswerError(400, "missing \"" + order[1] + "\"");
            string tool = order[2] == "-" ? null : FieldValue(request, order[2]);
            JObject response = new JObject();
            for (int i = 3; i < order.Length; i++)
            {
                string[] pair = order[i].Split('=');
                if (pair[1].StartsWith("@"))
                {
                    string of = FieldValue(request, pair[1].Substring(1));
                    response[pair[0]] = of != null && kitchen[of] != null ? kitchen[of]["at"] : null;
                }
                else
                {
                    JToken value = request[pair[1]];
                    response[pair[0]] = value is JArray list ? list.FirstOrDefault() : value;
                }
            }
            if (command == "to-cover" && kitchen[main] != null && tool != null && kitchen[tool] != null)
            {
                // The cover now stands on the object, so that to-uncover can name it.
                kitchen[tool]["at"] = main;
                kitchen[tool]["position"] = Offset(kitchen[main]["position"], 0, 0, 0.12);
            }
            if (command == "to-uncover")
            {
                JProperty cover = kitchen.Properties().FirstOrDefault(p => (string)p.Value["at"] == main && (bool?)p.Value["fn"]?["canCover"] == true);
                response["cover"] = cover?.Name;
                if (cover != null)
                {
                    cover.Value["at"] = kitchen[main]["at"];
                    cover.Value["position"] = Offset(kitchen[main]["position"], 0, 0.25, 0);
                }
            }
            response["kitchenStateOut"] = kitchen.DeepClone();

            if (kitchen[main] != null)
            {
                steps.Enqueue(new Step { Action = "Navigate(" + main + ")", Target = main, Left = StepUpdates });
            }
            string picked = tool != null && kitchen[tool] != null ? tool : (bool?)kitchen[main]?["fn"]?["graspable"] == true ? main : null;
            if (picked != null)
            {
                steps.Enqueue(new Step { Action = "PickingItem(" + picked + ")", Left = StepUpdates });
            }
            steps.Enqueue(new Step { Action = order[0] + "(" + main + ")", Left = StepUpdates });
            return response;
        }

        static JObject StateUpdates()
        {
            JArray actions = new JArray();
            if (steps.Count > 0)
            {
                Step step = steps.Peek();
                actions.Add(step.Action);
                if (step.Target != null && kitchen[step.Target] != null)
                {
                    WalkTowards(step.Target, step.Left);
                }
                step.Left--;
                if (step.Left <= 0)
                {
                    steps.Dequeue();
                }
            }
            JObject updates = new JObject();
            foreach (JProperty property in kitchen.Properties())
            {
                JObject item = (JObject)property.Value;
                updates[property.Name] = item["jointPositions"] != null ? RobotUpdate(item) : ObjectUpdate(item);
            }
            return new JObject
            {
                ["updates"] = updates,
                ["agentLoad"] = Math.Min(100, steps.Count * 10),
                ["abeActions"] = actions,
            };
        }

        static JObject ObjectUpdate(JObject item)
        {
            JObject update = new JObject();
            foreach (string field in new[] { "type", "filename", "at", "position", "orientation", "joints" }.Where(f => item[f] != null))
            {
                update[field] = item[field];
            }
            return update;
        }

        // A robot as the scripts' RobotUpdates read it: poses of its base and hands, and its joints.
        static JObject RobotUpdate(JObject robot)
        {
            double x = (double)robot["position"][0];
            double y = (double)robot["position"][1];
            double yaw = Yaw(robot);
            JArray RightOrLeft(double side)
            {
                return new JArray(x + 0.35 * Math.Cos(yaw) - side * Math.Sin(yaw), y + 0.35 * Math.Sin(yaw) + side * Math.Cos(yaw), 0.9);
            }
            return new JObject
            {
                ["type"] = robot["type"],
                ["filename"] = robot["filename"],
                ["position"] = new JObject { ["base"] = robot["position"], ["hand_right_roll"] = RightOrLeft(-0.3), ["hand_left_roll"] = RightOrLeft(0.3) },
                ["orientation"] = new JObject { ["base"] = robot["orientation"], ["hand_right_roll"] = robot["orientation"], ["hand_left_roll"] = robot["orientation"] },
                ["joints"] = robot["jointPositions"],
            };
        }

        static void WalkTowards(string target, int stepsLeft)
        {
            JObject abe = Get("abe");
            double x = (double)abe["position"][0];
            double y = (double)abe["position"][1];
            double dx = (double)kitchen[target]["position"][0] - x;
            double dy = (double)kitchen[target]["position"][1] - y;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            double walk = Math.Max(0, distance - 0.7) / Math.Max(1, stepsLeft);
            if (distance > 1e-6)
            {
                SetRobotPose("abe", x + dx / distance * walk, y + dy / distance * walk, Math.Atan2(dy, dx));
            }
        }

        static void SetRobotPose(string name, double x, double y, double yaw)
        {
            JObject robot = Get(name);
            robot["position"] = new JArray(x, y, robot["position"]?[2] ?? 0.0);
            robot["orientation"] = new JArray(0.0, 0.0, Math.Sin(yaw / 2), Math.Cos(yaw / 2));
            robot["jointPositions"]["world_to_base_x"] = x;
            robot["jointPositions"]["base_x_to_base_y"] = y;
            robot["jointPositions"]["base_y_to_base_yaw"] = yaw;
        }

        static double Yaw(JObject item)
        {
            JToken q = item["orientation"];
            return Math.Atan2(2 * ((double)q[3] * (double)q[2] + (double)q[0] * (double)q[1]), 1 - 2 * ((double)q[1] * (double)q[1] + (double)q[2] * (double)q[2]));
        }

        // The avatar's head and hands come in the pybullet frame (QuavovikController converts them before sending).
        static void UpdateAvatar(JObject request)
        {
            if (request["positionHead"] is JArray head && head.Count >= 2 && kitchen["quavovik"] != null)
            {
                SetRobotPose("quavovik", (double)head[0], (double)head[1], Yaw(Get("quavovik")));
            }
            foreach (string side in new[] { "Right", "Left" })
            {
                if (!(request["position" + side] is JArray hand) || hand.Count < 3)
                {
                    continue;
                }
                // Grasped objects go to the hand; what a held bowl contains moves along with the first of them.
                List<string> grasped = Names(request["grasp" + side]).Where(n => kitchen[n] != null).ToList();
                if (grasped.Count > 0)
                {
                    JToken before = kitchen[grasped[0]]["position"];
                    foreach (string carried in Names(request["objectsToMove" + side]).Where(n => kitchen[n] != null && !grasped.Contains(n)))
                    {
                        kitchen[carried]["position"] = Offset(kitchen[carried]["position"], (double)hand[0] - (double)before[0], (double)hand[1] - (double)before[1], (double)hand[2] - (double)before[2]);
                    }
                    foreach (string name in grasped)
                    {
                        kitchen[name]["position"] = new JArray((double)hand[0], (double)hand[1], (double)hand[2]);
                    }
                }
                string intent = (string)request["clopen" + side];
                if (intent == "open" || intent == "close")
                {
                    TurnNearestDoor(hand, intent == "open");
                }
            }
        }

        // The intent does not name the door: the door whose handle is nearest the hand turns to its opening or
        // closing angle. Handles and doors are named in fn.clopening.handle (door link -> handle link).
        static void TurnNearestDoor(JArray hand, bool open)
        {
            var best = kitchen.Properties()
                .Where(p => p.Value["fn"]?["clopening"]?["handle"] is JObject)
                .SelectMany(p => ((JObject)p.Value["fn"]["clopening"]["handle"]).Properties().Select(h => (item: (JObject)p.Value, door: h.Name, handle: h.Value.ToString())))
                .Select(d => (d.item, d.door, d.handle, links: ReadUrdf((string)d.item["filename"])))
                .Where(d => d.links.ContainsKey(d.door))
                .OrderBy(d => Distance(d.item, d.links, d.handle, hand))
                .FirstOrDefault();
            if (best.item == null)
            {
                return;
            }
            JToken clopen = best.item["fn"]["clopening"];
            double value = open
                ? (double?)clopen["openingAngle"]?[best.door] ?? ((double)clopen["openMin"][best.door] + (double)clopen["openMax"][best.door]) / 2
                : (double?)clopen["closingAngle"]?[best.door] ?? ((double)clopen["closedMin"][best.door] + (double)clopen["closedMax"][best.door]) / 2;
            SetJoint(best.item, best.links[best.door].joint, value);
        }

        static void SetJoint(JObject item, string joint, double value)
        {
            if (item["joints"] == null)
            {
                item["joints"] = new JObject();
            }
            item["joints"][joint] = value;
        }

        // Squared distance from the hand to a link of the object, its joint origins summed up to the root link.
        static double Distance(JObject item, Links links, string link, JArray hand)
        {
            double[] local = new double[3];
            for (; link != null && links.TryGetValue(link, out var up); link = up.parent)
            {
                for (int i = 0; i < 3; i++)
                {
                    local[i] += up.xyz[i];
                }
            }
            double[] world = Rotate(item["orientation"], local);
            return Enumerable.Range(0, 3).Sum(i => Math.Pow((double)item["position"][i] + world[i] - (double)hand[i], 2));
        }

        // child link -> (parent link, joint name, joint origin xyz), from the object's URDF file (read once).
        static Links ReadUrdf(string filename)
        {
            string path = Path.Combine(kitchenDir, filename ?? "");
            if (urdfCache.TryGetValue(path, out var links))
            {
                return links;
            }
            links = new Links();
            if (filename != null && File.Exists(path))
            {
                foreach (XElement joint in XDocument.Load(path).Root.Elements("joint"))
                {
                    string xyz = (string)joint.Element("origin")?.Attribute("xyz") ?? "0 0 0";
                    double[] origin = xyz.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    links[(string)joint.Element("child").Attribute("link")] = ((string)joint.Element("parent").Attribute("link"), (string)joint.Attribute("name"), origin);
                }
            }
            urdfCache[path] = links;
            return links;
        }

        static double[] Rotate(JToken q, double[] v)
        {
            double qx = (double)q[0], qy = (double)q[1], qz = (double)q[2], qw = (double)q[3];
            double tx = 2 * (qy * v[2] - qz * v[1]);
            double ty = 2 * (qz * v[0] - qx * v[2]);
            double tz = 2 * (qx * v[1] - qy * v[0]);
            return new[] { v[0] + qw * tx + qy * tz - qz * ty, v[1] + qw * ty + qz * tx - qx * tz, v[2] + qw * tz + qx * ty - qy * tx };
        }

        // The first object of the requested type (by its type or its name) that nothing stands in.
        static string FreeLocation(string type)
        {
            IEnumerable<JProperty> matches = kitchen.Properties().Where(p => type != null && string.Equals((string)p.Value["type"], type, StringComparison.OrdinalIgnoreCase) || p.Name.StartsWith(type, StringComparison.OrdinalIgnoreCase));
            JProperty free = matches.FirstOrDefault(p => !kitchen.Properties().Any(o => (string)o.Value["at"] == p.Name)) ?? matches.FirstOrDefault();
            return free?.Name;
        }

        static JObject Get(string name)
        {
            if (!(kitchen[name] is JObject item))
            {
                throw new AnswerError(404, "unknown object " + name);
            }
            return item;
        }

        static string Name(JObject request, string field)
        {
            string name = request[field]?.Type == JTokenType.String ? (string)request[field] : null;
            if (string.IsNullOrEmpty(name))
            {
                throw new AnswerError(400, "missing \"" + field + "\"");
            }
            return name;
        }

        // A request field as a name: a string, a number as text, or the first name of a list.
        static string FieldValue(JObject request, string field)
        {
            JToken value = request[field] is JArray list ? list.FirstOrDefault() : request[field];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        static List<string> Names(JToken list)
        {
            return list is JArray array ? array.Where(t => t.Type == JTokenType.String).Select(t => (string)t).ToList() : new List<string>();
        }

        static JArray Vector(JObject request, string field, int length)
        {
            if (!(request[field] is JArray array) || array.Count < length)
            {
                throw new AnswerError(400, "\"" + field + "\" needs " + length + " numbers");
            }
            return new JArray(array.Take(length).Select(v => Number(v, field)));
        }

        static double Number(JToken value, string field)
        {
            if (value == null || (value.Type != JTokenType.Float && value.Type != JTokenType.Integer))
            {
                throw new AnswerError(400, "\"" + field + "\" must be a number");
            }
            return (double)value;
        }

        static JArray Offset(JToken position, double dx, double dy, double dz)
        {
            return new JArray((double)position[0] + dx, (double)position[1] + dy, (double)position[2] + dz);
        }
    }
}
