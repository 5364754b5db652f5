using System.Collections;
using System.Collections.Generic;

internal abstract partial class PathProcessor
{
    public abstract void Render(ScriptDocument document, DiffSet changes);
    protected abstract void RenderFrame(ScriptDocument document, DiffSet changes);
    protected abstract void VisitSegment(AtomBase segment);

    protected ScriptDocument CurrentKey;
    protected ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<ResultItem>>> ForwardMap = new ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<ResultItem>>>();
    protected ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<ResultItem>>> ReverseMap = new ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<ResultItem>>>();
    protected SortedDictionary<ushort, List<ResultItem>> ForwardBucket;
    protected SortedDictionary<ushort, List<ResultItem>> ReverseBucket;

    protected void Walk(NamedChildContainer owner)
    {
        RenderFrame(owner.GetStyle(), owner.GetChildSet());
    }

    protected void Walk(ScriptDocument document, DiffSet changes)
    {
        ScriptDocument savedKey = CurrentKey;
        SortedDictionary<ushort, List<ResultItem>> savedForward = ForwardBucket;
        SortedDictionary<ushort, List<ResultItem>> savedReverse = ReverseBucket;
        if (!ReferenceEquals(document, CurrentKey))
        {
            CurrentKey = document;
            ForwardBucket = FindBucket(ForwardMap, document);
            ReverseBucket = FindBucket(ReverseMap, document);
        }
        try
        {
            foreach (IClipRegion entry in changes.GetValues())
            {
                DiffSet.ChainedEntry chain = entry as DiffSet.ChainedEntry;
                if (chain != null)
                {
                    if (chain.Head != null)
                        VisitSegment(chain.Head);
                    for (int index = 0; index < chain.Rest.Count; index++)
                        VisitSegment(chain.Rest[index]);
                    continue;
                }
                AtomBase segment = entry as AtomBase;
                if (segment != null)
                    VisitSegment(segment);
            }
        }
        finally
        {
            CurrentKey = savedKey;
            ForwardBucket = savedForward;
            ReverseBucket = savedReverse;
        }
    }

    private static SortedDictionary<ushort, List<ResultItem>> FindBucket(ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<ResultItem>>> map, ScriptDocument document)
    {
        for (int index = 0; index < map.Count; index++)
        {
            if (ReferenceEquals(map.KeyRef(index), document))
                return map.ValueRef(index);
        }
        return null;
    }

    internal interface IPathSink<T0, T1>
    {
        void MoveTo(T0 point);
        void LineTo(T0 from, T0 to);
        void CurveTo(T0 start, T1 control, T0 end);
    }

    internal enum SequenceMode
    {
        Default,
    }

    internal abstract class ResultItem
    {
    }

    internal sealed class SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT> : ResultItem
        where PathT : class, IPathFigure<FillStyleT, LineStyleT, EdgeT, PointT>
        where FillStyleT : class
        where LineStyleT : class
        where EdgeT : class
        where PointT : struct
    {
        private readonly PathT item;

        public SingleShape(PathT item)
        {
            this.item = item;
        }

        public PathT GetItem()
        {
            return item;
        }
    }

    internal sealed class EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : ResultItem
        where FillStyleT : class, IPaintable
        where LineStyleT : class
        where EdgeT : class, IEndpointProvider<PointT>
        where PointT : struct
        where PointFT : struct
    {
        internal struct Step
        {
            public EdgeT Edge;
            public PointT From;
            public PointT To;
            public bool Reversed;
        }

        private readonly FillStyleT source;
        private readonly List<Step> steps = new List<Step>();
        private readonly List<int> figureStarts = new List<int>();

        public EdgeChain(FillStyleT source, List<Step> edges, IEqualityComparer<PointT> comparer)
        {
            this.source = source;
            // Edges are indexed by their start point; each loop follows the edge that starts where the last ended.
            Dictionary<PointT, List<int>> byStart = new Dictionary<PointT, List<int>>(comparer);
            for (int index = 0; index < edges.Count; index++)
            {
                List<int> list;
                if (!byStart.TryGetValue(edges[index].From, out list))
                    byStart.Add(edges[index].From, list = new List<int>());
                list.Add(index);
            }
            bool[] used = new bool[edges.Count];
            for (int first = 0; first < edges.Count; first++)
            {
                if (used[first])
                    continue;
                figureStarts.Add(steps.Count);
                int current = first;
                while (current >= 0)
                {
                    used[current] = true;
                    steps.Add(edges[current]);
                    int next = -1;
                    List<int> candidates;
                    if (byStart.TryGetValue(edges[current].To, out candidates))
                    {
                        for (int index = 0; index < candidates.Count; index++)
                        {
                            if (!used[candidates[index]])
                            {
                                next = candidates[index];
                                break;
                            }
                        }
                    }
                    current = next;
                }
            }
        }

        public FillStyleT GetSource2()
        {
            return source;
        }

        public void Replay(IPathSink<PointT, PointFT> sink)
        {
            for (int figure = 0; figure < figureStarts.Count; figure++)
            {
                int start = figureStarts[figure];
                int end = figure + 1 < figureStarts.Count ? figureStarts[figure + 1] : steps.Count;
                sink.MoveTo(steps[start].From);
                for (int index = start; index < end; index++)
                {
                    Step step = steps[index];
                    if (step.Edge.HasEndpoint())
                        sink.LineTo(step.From, step.To);
                    else
                        sink.CurveTo(step.From, ((IValueConverter<PointT, PointFT>)step.Edge).Convert(step.Reversed ? step.To : step.From), step.To);
                }
            }
        }
    }

    internal sealed class PathRecorder<PointT, PointFT> : ResultItem, IPathSink<PointT, PointFT>
        where PointT : struct
        where PointFT : struct
    {
        private struct Call
        {
            public int Kind;
            public PointT First;
            public PointFT Control;
            public PointT Second;
        }

        private readonly IPaintable source;
        private readonly List<Call> calls = new List<Call>();

        public PathRecorder(IPaintable source)
        {
            this.source = source;
        }

        public IPaintable GetSource()
        {
            return source;
        }

        public void MoveTo(PointT point)
        {
            calls.Add(new Call { Kind = 0, First = point });
        }

        public void LineTo(PointT from, PointT to)
        {
            calls.Add(new Call { Kind = 1, First = from, Second = to });
        }

        public void CurveTo(PointT start, PointFT control, PointT end)
        {
            calls.Add(new Call { Kind = 2, First = start, Control = control, Second = end });
        }

        public void Trim()
        {
            calls.TrimExcess();
        }

        public void Replay(IPathSink<PointT, PointFT> sink)
        {
            for (int index = 0; index < calls.Count; index++)
            {
                Call call = calls[index];
                if (call.Kind == 0)
                    sink.MoveTo(call.First);
                else if (call.Kind == 1)
                    sink.LineTo(call.First, call.Second);
                else
                    sink.CurveTo(call.First, call.Control, call.Second);
            }
        }
    }

    internal sealed class ResultSequence<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT> : IEnumerable<ResultItem>
        where PathT : class, IPathFigure<FillStyleT, LineStyleT, EdgeT, PointT>
        where FillStyleT : class, IPaintable
        where LineStyleT : class, IGlyphLookup
        where EdgeT : class, IEndpointProvider<PointT>
        where PointT : struct
        where PointFT : struct
    {
        private readonly List<PathT> paths;

        public ResultSequence(List<PathT> paths, SequenceMode mode)
        {
            this.paths = paths;
        }

        public IEnumerator<ResultItem> GetEnumerator()
        {
            List<FillStyleT> styles = new List<FillStyleT>();
            List<List<EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>.Step>> edges = new List<List<EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>.Step>>();
            foreach (PathT path in paths)
            {
                PointT start = path.StartPoint;
                foreach (EdgeT edge in path.Edges)
                {
                    PointT end = edge.EndPoint;
                    if (path.Style.Second != null)
                        AddStep(styles, edges, path.Style.Second, edge, start, end, false);
                    if (path.Style.First != null)
                        AddStep(styles, edges, path.Style.First, edge, end, start, true);
                    start = end;
                }
            }
            IEqualityComparer<PointT> comparer = EqualityComparer<PointT>.Default;
            for (int index = 0; index < styles.Count; index++)
                yield return new EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(styles[index], edges[index], comparer);
            foreach (PathT path in paths)
            {
                if (path.Style.Third != null && path.Edges.Count > 0)
                    yield return new SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT>(path);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static void AddStep(List<FillStyleT> styles, List<List<EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>.Step>> edges, FillStyleT style, EdgeT edge, PointT from, PointT to, bool reversed)
        {
            int index = styles.Count - 1;
            while (index >= 0 && !ReferenceEquals(styles[index], style))
                index--;
            if (index < 0)
            {
                index = styles.Count;
                styles.Add(style);
                edges.Add(new List<EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>.Step>());
            }
            edges[index].Add(new EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>.Step { Edge = edge, From = from, To = to, Reversed = reversed });
        }
    }
}
