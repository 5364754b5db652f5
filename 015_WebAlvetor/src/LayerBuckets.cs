/*
 * Sorts the items of a bvk or a NodeContainer into up to four lanes, choosing the lanes from each
 * item's parent bit mask (vsb). Each constructor wraps every item in a new record. For each set
 * bit among the low four, it creates that lane and its builder on first use and adds the record
 * through the builder. GetLane returns a lane by index, or null when that lane never received an
 * item.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

internal sealed class LayerBuckets : cqb
{
  private MenuState menuState;
  private zo[] lanes;
  private List<CallSiteInfo>[] callSites;
  public LayerBuckets(bvk a) : base(a.aeob, a.aeob.jzq(a))
  {
    // Ten group slots are made, but only index 3 is filled, with one entry built from a.yrd.
    callSites = new List<CallSiteInfo>[10];
    {
      var l = new List<CallSiteInfo>(1);
      l.Add(new CallSiteInfo(a.yrd));
      callSites[3] = l;
    }
    lanes = new zo[4];
    zo.zt[] p = new zo.zt[4];
    IRenderContext r = a.yre != null ? (IRenderContext)a.yre.yrf : null;
    for (var g = 0; g < a.yrc.Count; g++)
      {
        var i = a.yrc[g];
        var e = new apd();
        e.dwe = i.Order;
        e.dwf = i.Element;
        e.dwh = (ILayout)i.Context;
        e.dwg = r;
        byte t = i.Parent.vsb();
        // Example: a mask of 0b0101 puts the record in lanes 0 and 2; bits above 3 are ignored.
        for (var b = 0; b < 4; b++)
          {
            if ((t & (1 << b)) != 0)
              {
                if (lanes[b] == null)
                  {
                    lanes[b] = new zo();
                    // The builders live only in this constructor; the lanes keep whatever was
                    // added through them.
                    p[b] = new zo.zt(lanes[b], null, null);
                  }
                p[b].lev(e);
              }
          }
      }
  }

  public LayerBuckets(NodeContainer a) : base(a.aeob, a.aeob.jzq(a))
  {
    menuState = a.Header;
    callSites = a.Groups;
    lanes = new zo[4];
    zo.zt[] m = new zo.zt[4];
    for (var i = 0; i < a.Items.Count; i++)
      {
        dgn e = a.Items[i];
        var b = new alu();
        b.aemn.akkg(true);
        b.aemn.akkj(true);
        b.aemn.akkl(true);
        b.aemn.akkv(e.Parent.vsc());
        b.aemn.akkx(e.Parent.vse());
        b.dwe = e.Order;
        b.dwf = e.Element;
        b.dwh = (ILayout)e.Context;
        b.dwg = (IRenderContext)e.aizg;
        b.oum = e.aizh;
        b.oun = e.aizi;
        byte p = e.Parent.vsb();
        for (var g = 0; g < 4; g++)
          {
            if ((p & (1 << g)) != 0)
              {
                if (lanes[g] == null)
                  {
                    lanes[g] = new zo();
                    m[g] = new zo.zt(lanes[g], null, null);
                  }
                m[g].lew(b);
              }
          }
      }
  }

  public zo GetLane(ua a, out ua b)
  {
    if (lanes[(int)a] != null)
      {
        b = a;
        return lanes[(int)a];
      }
    // For a missing lane the out value is the lane count, 4, rather than the requested index.
    b = (ua)lanes.Length;
    return null;
  }
}
