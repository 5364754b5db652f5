/*
 * Base for tags that define a character identified by a 16-bit CharacterId.
 */
namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfDefinitionTag : SwfTag
    {
        public ushort CharacterId;
    }
}
