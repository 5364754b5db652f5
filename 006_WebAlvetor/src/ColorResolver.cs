/*
 * Turns a fill or stroke colour, given as a source profile atom plus component values, into a
 * Color32. Fill takes its alpha from GetEffectiveScaleX and stroke from GetEffectiveScaleY.
 * GrayName inputs and value-less SRgbName or CmykName inputs are mapped directly. Other profiles
 * are converted through a pattern object fetched from the request's repository. Fill and stroke
 * each keep a separate cache of that pattern and of the last converted values, and a cloned
 * resolver gets its own copy of both caches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal sealed class ColorResolver:ColorOptions{
[StructLayout(LayoutKind.Auto)]
private struct ColorCacheEntry{
public NativeHandle8 CachedPattern;
public RenderingIntent2 CachedKey;
public Atom CachedAtom;
public bool CachedAlpha;
public double[] CachedComponents;
public bool HasCachedColor;
public Color32 CachedColor;
public double CachedAlphaValue;

/// <summary>
/// The component array is copied into a new one, so the two caches never share a buffer and a later
/// Array.Copy into one cannot change the other.
/// </summary>
public void CopyTo(out ColorResolver.ColorCacheEntry target){
target.CachedPattern=this.CachedPattern;
target.CachedKey=this.CachedKey;
target.CachedAtom=this.CachedAtom;
target.CachedAlpha=this.CachedAlpha;
target.CachedComponents=null;
if(this.CachedComponents!=null){{
target.CachedComponents=new double[this.CachedComponents.Length];
Array.Copy(this.CachedComponents,target.CachedComponents,this.CachedComponents.Length);}}
target.HasCachedColor=this.HasCachedColor;
target.CachedColor=this.CachedColor;
target.CachedAlphaValue=this.CachedAlphaValue;}
}
private ColorResolver.ColorCacheEntry fillCache;
private ColorResolver.ColorCacheEntry strokeCache;
private int componentIndex;
private DrawCommand colorSpace;
private bool hasTransparency;
[StructLayout(LayoutKind.Auto)]
internal struct ColorRequest{
public PageRef Repository;
public ColorPipeMapHandle Scope;
public bool IsGrayscale;
public double[] DefaultComponents;

public ColorRequest(PageRef repository,ColorPipeMapHandle scope,bool isGrayscale,double[] defaultComponents){
this.Repository=repository;
this.Scope=scope;
this.IsGrayscale=isGrayscale;
this.DefaultComponents=defaultComponents;}
}
public ColorResolver(){
}
public ColorResolver(ColorResolver source):base(source){
source.fillCache.CopyTo(out this.fillCache);
source.strokeCache.CopyTo(out this.strokeCache);
this.componentIndex=source.componentIndex;
this.colorSpace=source.colorSpace;
this.hasTransparency=source.hasTransparency;}
public static Color32 DefaultColor(){{
return Color32.Black();}
}
public static Color32 ColorFromGray(byte level){{
return Color32.FromArgb(level << 24);}
}
public override ColorOptions Clone(){{
return new ColorResolver(this);}
}
public ColorResolver ResetComponentIndex(){
ColorResolver resolver=new ColorResolver();
this.componentIndex=resolver.componentIndex;
return resolver;}
public int GetComponentIndex(){{
return this.componentIndex;}
}
public void SetComponentIndex(int index){
this.componentIndex=index;return;}
public DrawCommand GetColorSpace(){{
return this.colorSpace;}
}
public void SetColorSpace(DrawCommand command){
this.colorSpace=command;return;}
public bool GetHasTransparency(){{
return this.hasTransparency;}
}
public void SetHasTransparency(bool value){
this.hasTransparency=value;return;}
public bool TryGetFillColor(ref ColorResolver.ColorRequest request,out Color32 color){
return this.ResolveColor(ref request,this.GetEffectiveScaleX(),this.GetSourceProfile(),this.GetSourceValues(),ref this.fillCache,out color);}
public bool TryGetStrokeColor(ref ColorResolver.ColorRequest request,out Color32 color){
return this.ResolveColor(ref request,this.GetEffectiveScaleY(),this.GetDestProfile(),this.GetDestValues(),ref this.strokeCache,out color);}
private bool ResolveColor(ref ColorResolver.ColorRequest request,double alpha,Atom profile,double[] values,ref ColorResolver.ColorCacheEntry cache,out Color32 color){
// An absent profile, AlternateName or an empty value array cannot be resolved, and failure is
// reported as black with false.
if(profile==null||profile==ColorResolver.AlternateName||(values!=null&&values.Length==0)){
color=Color32.Black();
return false;}
else if(profile==ColorResolver.GrayName){
// Under GrayName, null values mean black at the current alpha. Otherwise the first three values
// are used directly as red, green and blue, each scaled by 255, and fewer than three fail.
if(values==null){
color=Color32.WithAlpha(NumericHelper.ClampToByte(255.0*alpha),Color32.Black());
return true;}
else if(values.Length<3){
color=Color32.Black();
return false;}
else{
color=Color32.FromBytes(NumericHelper.ClampToByte(255.0*alpha),NumericHelper.ClampToByte(255.0*values[0]),NumericHelper.ClampToByte(255.0*values[1]),NumericHelper.ClampToByte(255.0*values[2]));
return true;}
}else if(values==null){
if(profile==ColorResolver.SRgbName||profile==ColorResolver.CmykName){
color=Color32.WithAlpha(NumericHelper.ClampToByte(255.0*alpha),Color32.Black());
return true;}
else{
color=Color32.Black();
return false;}
}else{
// The pattern is rebuilt when the cached one's IsSatisfied is true or when the profile, grayscale
// flag or rendering intent differ from the cached ones. Clearing CachedComponents forces a fresh
// conversion below.
if(cache.CachedPattern.IsSatisfied()||profile!=cache.CachedAtom||request.IsGrayscale!=cache.CachedAlpha||this.GetRenderingIntent()!=cache.CachedKey){
string intentName=RecolorOperation.BuildProfileKey(null,null,null,null,(int)this.GetRenderingIntent(),0);
// The target profile name depends on IsGrayscale, and the key string carries the current rendering
// intent.
NativeHandle8 pattern=request.Repository.ResolveObject(request.Scope,intentName,profile,request.IsGrayscale?ColorResolver.SRgbName:ColorResolver.GrayName);
if(pattern.IsSatisfied()){
color=Color32.Black();
return false;}
cache.CachedPattern=pattern;
cache.CachedKey=this.GetRenderingIntent();
cache.CachedAtom=profile;
cache.CachedAlpha=request.IsGrayscale;
cache.CachedComponents=null;}
else if(cache.CachedComponents!=null&&cache.CachedComponents.Length==values.Length){
int index;
for(index=0;index<values.Length;index++){
if(values[index]!=cache.CachedComponents[index]){
break;}
}
if(index>=values.Length){
if(!cache.HasCachedColor){
color=Color32.Black();
return false;}
if(request.IsGrayscale){
color=ColorResolver.ColorFromGray(NumericHelper.ClampToByte(255.0*alpha*cache.CachedAlphaValue));
return true;}
else{
color=Color32.WithAlpha(NumericHelper.ClampToByte(255.0*alpha),cache.CachedColor);
return true;}
}}
double[] components=request.DefaultComponents;
int count=cache.CachedPattern.ConvertColor(values,components);
// Grayscale needs at least one output component and colour needs three; fewer fails before the
// value cache is updated.
if(count<(request.IsGrayscale?1:3)){
color=Color32.Black();
return false;}
// Reallocated only when the number of input values changes, so steady use does not allocate.
if(cache.CachedComponents==null||cache.CachedComponents.Length!=values.Length){
cache.CachedComponents=new double[values.Length];}
Array.Copy(values,cache.CachedComponents,values.Length);
cache.HasCachedColor=true;
if(request.IsGrayscale){
// Out-of-range values are clamped to 0..1 first. For example, alpha 1.0 and a converted gray of
// 0.8 give ColorFromGray of about 204.
cache.CachedAlphaValue=NumericHelper.ClampToUnit(components[0]);
color=ColorResolver.ColorFromGray(NumericHelper.ClampToByte((255.0*alpha)*cache.CachedAlphaValue));
return true;}
else{
// The colour is cached fully opaque, so a later cache hit can apply a different alpha without
// converting again.
cache.CachedColor=Color32.FromBytes(255,NumericHelper.ClampToByte(255.0*components[0]),NumericHelper.ClampToByte(255.0*components[1]),NumericHelper.ClampToByte(255.0*components[2]));
color=Color32.WithAlpha(NumericHelper.ClampToByte(255.0*alpha),cache.CachedColor);
return true;}
}
}
}
