// The elements name Initialize(IndirectObject) and Initialize(Atom, IndirectObject) otherwise in each file:
// each element overrides it under the name it then calls in its constructors. These forward those names to
// the one pair.
namespace WebAlvetor.IG.Elements
{
    internal partial class Element
    {
        public bool TryLoad(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool TryAttach(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Load(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Bind(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool TryInitialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool TryBind(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool IsValid(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Init(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Use(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool IsCompatible(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool ImportElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Validate(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool OnLoading(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool InternalCreate(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Setup(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Build(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool CanAccept(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool Read(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool SetAll(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool TryAssign(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) { return Initialize(atom, owner); }
        public bool TryLoad(IndirectObject owner) { return Initialize(owner); }
        public bool TryAttach(IndirectObject owner) { return Initialize(owner); }
        public bool Load(IndirectObject owner) { return Initialize(owner); }
        public bool Bind(IndirectObject owner) { return Initialize(owner); }
        public bool TryInitialize(IndirectObject owner) { return Initialize(owner); }
        public bool TryBind(IndirectObject owner) { return Initialize(owner); }
        public bool IsValid(IndirectObject owner) { return Initialize(owner); }
        public bool Init(IndirectObject owner) { return Initialize(owner); }
        public bool Use(IndirectObject owner) { return Initialize(owner); }
        public bool IsCompatible(IndirectObject owner) { return Initialize(owner); }
        public bool ImportElement(IndirectObject owner) { return Initialize(owner); }
        public bool Validate(IndirectObject owner) { return Initialize(owner); }
        public bool OnLoading(IndirectObject owner) { return Initialize(owner); }
        public bool SetAll(IndirectObject owner) { return Initialize(owner); }
        public bool TryAssign(IndirectObject owner) { return Initialize(owner); }
        public bool InternalCreate(IndirectObject owner) { return Initialize(owner); }
        public bool Setup(IndirectObject owner) { return Initialize(owner); }
        public bool Build(IndirectObject owner) { return Initialize(owner); }
        public bool CanAccept(IndirectObject owner) { return Initialize(owner); }
        public bool Read(IndirectObject owner) { return Initialize(owner); }
    }
}
