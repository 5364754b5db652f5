/*
 * Supplies the integer Id inherited by the album, image and format types.
 */
namespace QuasaRoOfficeData
{
    public class ExternDataBase
    {
        public int Id { get; set; }

        public ExternDataBase()
        {

        }

        public ExternDataBase(int id)
        {
            Id = id;
        }
    }
}
