/*
 * Builds a two-node state machine from assets, runs it through engine frames and checks the exact
 * order of state and transition callbacks. The nested test types record every callback into the
 * shared static Log through Note, so assertions can compare whole sequences. The constructor
 * clears Log, and Build ends with one frame, so each test sees the startup entries first. The last
 * two tests check that graph nodes and their ports keep the underlying machine's nodes, begin
 * state and transition destinations in step.
 */
using System.Collections.Generic;
using AI.StateSystem;
using UnityEngine;
using XNode;
using Xunit;

public class StateSystemTests : SceneTest
{
    /// <summary>
    /// Static so that the nested State and transition types can write to it. They hold no reference
    /// to the test instance.
    /// </summary>
    static readonly List<string> Log = new List<string>();

    static void Note(string what, Npc entity)
    {
        // A null entity is written as "null", which lets OtherEntityTypeIsNull show that callbacks
        // received no Npc.
        Log.Add(what + " " + (entity != null ? entity.name : "null"));
    }

    public class Npc : MonoBehaviour
    {
        public bool ready;
    }

    public class Act : State<Npc>
    {
        protected override void OnStateEnter(Npc e) { Note("enter " + name, e); }
        protected override void OnStateExit(Npc e) { Note("exit " + name, e); }
        protected override void OnStateUpdate(Npc e) { Note("update " + name, e); }
    }

    public class Hit : EventTransition<Npc>
    {
        /// <summary>
        /// Exposes the protected activation so a test can raise the event for a chosen entity.
        /// </summary>
        public void Fire(Npc e) { TransitionActivate(e); }
        protected override void Subscribe(Npc e) { Note("sub", e); }
        protected override void Unsubscribe(Npc e) { Note("unsub", e); }
    }

    public class Ready : ProcessedTransition<Npc>
    {
        protected override bool CheckCondition(Npc e)
        {
            Note("check", e);
            // Returns false for a null entity, so the untyped build never switches through this
            // transition.
            return e != null && e.ready;
        }
    }

    Npc npc;
    Hit hit;
    StateNode a, b;

    public StateSystemTests()
    {
        // xUnit creates a new instance for each test, so clearing here keeps each test's log
        // separate.
        Log.Clear();
    }

    // Node A (state A, event and processed transitions to B) begins; B holds state B.
    // A lists hit twice, so a firing calls the machine twice: the second call comes from a node
    // no longer current.
    StateMachineBehaviour Build(bool typed = true)
    {
        var go = Obj("npc");
        npc = Add<Npc>(go);
        var sa = Asset<Act>();
        var sb = Asset<Act>();
        sa.name = "A";
        sb.name = "B";
        b = Asset<StateNode>("_states", new List<State> { sb });
        // b is created first because the transition's destination must already exist.
        hit = Asset<Hit>("_destinationState", b);
        a = Asset<StateNode>("_states", new List<State> { sa },
            "_eventTransitions", new List<EventTransition> { hit, hit },
            "_processedTransitions", new List<ProcessedTransition> { Asset<Ready>("_destinationState", b) });
        // With typed false the entity is a Transform rather than an Npc, and OtherEntityTypeIsNull
        // expects every callback to get null.
        var sm = Add<StateMachineBehaviour>(go, "_entity", typed ? npc : (Object)go.transform,
            "_stateMachine", Asset<StateMachine>("_beginState", a));
        Load(go);
        // This one frame produces the startup entries the tests assert first.
        EngineLoop.Frame();
        return sm;
    }

    [Fact]
    public void StartUpdateAndEventSwitch()
    {
        var sm = Build();
        // Both subscriptions come before entering A. The processed check then returns false
        // because ready starts false.
        Assert.Equal(new[] { "sub npc", "sub npc", "enter A npc", "update A npc", "check npc" }, Log);
        Log.Clear();
        hit.Fire(npc);
        // Only one exit and enter pair appears even though hit is listed twice, while each listed
        // copy is unsubscribed.
        Assert.Equal(new[] { "exit A npc", "unsub npc", "unsub npc", "enter B npc" }, Log);
        Assert.Same(b, sm.CurrentState);
        Log.Clear();
        // Firing while B is current logs nothing. The next frame only updates B, which has no
        // processed transitions to check.
        hit.Fire(npc);
        EngineLoop.Frame();
        Assert.Equal(new[] { "update B npc" }, Log);
    }

    [Fact]
    public void SharedMachineMovesOnlyRaisingEntityAndForgetsDestroyed()
    {
        var sm = Build();
        var go = Obj("npc2");
        // Shares the same StateMachine asset but has its own entity, so each behaviour keeps its
        // own current state.
        var other = Add<StateMachineBehaviour>(go, "_entity", Add<Npc>(go), "_stateMachine", sm.StateMachine);
        Load(go);
        EngineLoop.Frame();
        hit.Fire(other.Entity as Npc);
        Assert.Same(a, sm.CurrentState);
        Assert.Same(b, other.CurrentState);
        // This destroys the first npc along with its behaviour. Firing for it afterwards must
        // reach no callbacks.
        Object.DestroyImmediate(sm.gameObject);
        Log.Clear();
        hit.Fire(npc);
        Assert.Empty(Log);
    }

    [Fact]
    public void ProcessedTrueSwitches()
    {
        var sm = Build();
        npc.ready = true;
        Log.Clear();
        EngineLoop.Frame();
        // A true check switches within the same frame, right after update and check.
        Assert.Equal(new[] { "update A npc", "check npc", "exit A npc", "unsub npc", "unsub npc", "enter B npc" }, Log);
        Assert.Same(b, sm.CurrentState);
    }

    [Fact]
    public void OtherEntityTypeIsNull()
    {
        Build(false);
        Assert.Equal(new[] { "sub null", "sub null", "enter A null", "update A null", "check null" }, Log);
    }

    [Fact]
    public void GraphEditsMachine()
    {
        var sm = Asset<StateMachine>();
        var g = Asset<StateMachineGraph>("_stateMachine", sm);
        var v = g.AddNode<StateGraph>();
        var w = g.AddNode<StateGraph>();
        Assert.NotNull(v.data);
        // The machine's Nodes follow the views' data in the order they were added.
        Assert.Equal(new[] { v.data, w.data }, sm.Nodes);
        Assert.Same(v, g.GetView(v.data));
        Assert.Same(w.data, g.GetData(w));
        g.BeginGraph = w;
        Assert.Same(w.data, sm.BeginState);
        Assert.Same(w, g.BeginGraph);

        // This node was never given data, and the copy asserted below holds only v and w.
        g.nodes.Add(ScriptableObject.CreateInstance<StateGraph>());
        var copy = Object.Instantiate(g);
        Assert.Equal(new Node[] { v, w }, copy.nodes);
        Assert.Same(v, copy.GetView(v.data));
        Assert.Same(w, copy.BeginGraph);

        // Removing a view also removes its data from the machine and from the view lookup.
        g.RemoveNode(v);
        Assert.Equal(new[] { w.data }, sm.Nodes);
        Assert.Null(g.GetView(v.data));
    }

    [Fact]
    public void PortsSetDestination()
    {
        var v = ScriptableObject.CreateInstance<StateGraph>();
        var w = ScriptableObject.CreateInstance<StateGraph>();
        v.EventTransitions = new[] { new StateGraph.GraphTransition { portName = "hit" } };
        v.ProcessedTransitions = new[] { new StateGraph.GraphTransition { portName = "ready" } };
        var hitPort = v.AddDynamicOutput(typeof(StateGraph), Node.ConnectionType.Multiple, "hit");
        var readyPort = v.AddDynamicOutput(typeof(StateGraph), Node.ConnectionType.Multiple, "ready");
        var enter = w.GetInputPort("enter");
        // The output port named "hit" matches the event transition's portName, so connecting it
        // sets that transition's destination and leaves "ready" untouched.
        hitPort.Connect(enter);
        Assert.Same(w, v.EventTransitions[0].desination);
        Assert.Null(v.ProcessedTransitions[0].desination);
        Assert.Same(w, v.GetValue(hitPort));
        readyPort.Connect(enter);
        // Disconnecting clears only the destination of the transition whose port was disconnected.
        hitPort.Disconnect(enter);
        Assert.Null(v.EventTransitions[0].desination);
        Assert.Same(w, v.ProcessedTransitions[0].desination);
        Assert.Null(v.GetValue(hitPort));
    }
}
