/*
 * Declares one contract for building and editing a nested structure across thirteen type
 * parameters. A T0 yields T10 lists of T1, a T10 and a T1 yield T11 lists of T2, and a T2 wraps
 * one of T3 to T9. A T11 list paired with a T4, T6 or T8 yields a T12 list of cnc. Each level has
 * its own factory, emptiness and validity checks, Normalize, Format and InsertAt members, so an
 * implementation works on all levels together.
 */
using System;
using System.Collections.Generic;
using System.Text;

#pragma warning disable 1591

/// <summary>
/// The constraints fix the list types: T10 is a list of T1, T11 a list of T2 and T12 a list of cnc,
/// which the InsertAt and IsEmpty overloads rely on.
/// </summary>
internal interface ITableBuilder<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>
    where T10 : IList<T1>
    where T11 : IList<T2>
    where T12 : IList<cnc>
{
    T0 Create();
    T0 CreateFrom(il kind);
    bool IsEmpty(T0 item);
    nc GetFlags(T0 item);
    void SetFlags(T0 item, nc flags);
    il GetKind(T0 item);
    double GetWeight(T0 item);
    T0 Normalize(T0 item);
    T0 Invert(T0 item);
    void InsertAt(T10 list, int index, T1 item);
    string Format(T0 item, StringBuilder builder, string prefix);
    bool IsValid(T0 item);
    T10 GetColumns(T0 item);
    T10 GetColumns2(T0 item);
    bool IsEmpty3(T10 list);
    T0 Combine(T0 first, T0 second);
    T1 CreateItem();
    bool IsEmpty2(T1 item);
    cnc GetValue(T1 item);
    void SetValue(T1 item, cnc value);
    bool HasFlag(T1 item);
    void SetFlag(T1 item, bool value);
    bool IsSelected(T1 item);
    void SetSelected(T1 item, bool value);
    T1 Normalize2(T1 item);
    T1 Invert2(T1 item);
    void InsertAt2(T11 list, int index, T2 item);
    string Format(T1 item, StringBuilder builder, string prefix);
    bool IsReady(T1 item);
    T11 Find(T10 list, T1 item);
    T11 Lookup(T10 list, T1 item);
    bool IsEmpty4(T11 list);
    /// <summary>
    /// Each Convert wraps one of T3 to T9 as a T2, and the TryGet methods reverse it, reporting
    /// success through their bool result. Their number suffixes do not follow the type order:
    /// TryGet2 yields T7, TryGet3 T4, TryGet4 T8, TryGet5 T5 and TryGet6 T6, so callers must match
    /// them by out type.
    /// </summary>
    T2 Convert(T3 item);
    T2 Convert2(T4 item);
    T2 Convert3(T5 item);
    T2 Convert4(T6 item);
    T2 Convert5(T7 item);
    T2 Convert6(T8 item);
    T2 Convert7(T9 item);
    bool TryGet(T2 item, out T3 result);
    bool TryGet3(T2 item, out T4 result);
    bool TryGet5(T2 item, out T5 result);
    bool TryGet6(T2 item, out T6 result);
    bool TryGet2(T2 item, out T7 result);
    bool TryGet4(T2 item, out T8 result);
    bool TryGet7(T2 item, out T9 result);
    /// <summary>
    /// Factory parameters match the accessors below. T3 takes one cnc and has one color pair, T5
    /// takes three cnc and has three cnc pairs, T7 takes two and has two, and T9's arguments map
    /// onto its color, font, size, bold and alignment pairs. T4, T6 and T8 take no arguments and
    /// are the only kinds among T3 to T9 with Invert, Expand and Project members.
    /// </summary>
    T3 CreateSimple(cnc point, bool flag);
    T4 CreateEmpty();
    T5 CreateWith(cnc first, cnc second, cnc third, bool flag);
    T6 CreateDefault();
    T7 CreatePair(cnc first, cnc second, bool flag);
    T8 CreateNew();
    T9 CreateFull(cnc position, ava font, double size, bool bold, en alignment, bool flag);
    T2 Normalize3(T2 item);
    T3 Normalize4(T3 item);
    T4 Normalize5(T4 item);
    T5 Normalize6(T5 item);
    T6 Normalize7(T6 item);
    T7 Normalize8(T7 item);
    T8 Normalize9(T8 item);
    T9 Normalize10(T9 item);
    T4 Invert3(T4 item);
    T6 Invert4(T6 item);
    T8 Invert5(T8 item);
    void InsertAt(T12 list, int index, cnc point);
    bool IsVisible(T2 item);
    void SetVisible(T2 item, bool value);
    string Format(T2 item, StringBuilder builder, string prefix);
    cnc GetColor(T3 item);
    void SetColor(T3 item, cnc value);
    T12 Expand(T11 list, T4 item);
    T12 Project(T11 list, T4 item);
    cnc GetStroke(T5 item);
    void SetStroke(T5 item, cnc value);
    cnc GetFill(T5 item);
    void SetFill(T5 item, cnc value);
    cnc GetOutline(T5 item);
    void SetOutline(T5 item, cnc value);
    T12 Expand2(T11 list, T6 item);
    T12 Project2(T11 list, T6 item);
    cnc GetStroke2(T7 item);
    void SetStroke2(T7 item, cnc value);
    cnc GetFill2(T7 item);
    void SetFill2(T7 item, cnc value);
    T12 Expand3(T11 list, T8 item);
    T12 Project3(T11 list, T8 item);
    bool IsEmpty5(T12 list);
    cnc GetColor2(T9 item);
    void SetColor2(T9 item, cnc value);
    ava GetFont(T9 item);
    void SetFont(T9 item, ava font);
    double GetSize(T9 item);
    void SetSize(T9 item, double size);
    bool IsBold(T9 item);
    void SetBold(T9 item, bool bold);
    en GetAlignment(T9 item);
    void SetAlignment(T9 item, en alignment);
}
