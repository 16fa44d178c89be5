/*
 * Builds a lookup request: the id under the given field name, the entity set to media, and
 * FirstIsItem on.
 */
namespace NordaLix.Api.iTunes
{
    public class iTunesLookup : iTunesItem
    {
        public iTunesLookup (string id, string field, string media) : base(id, iTunes.PATH_LOOKUP)
        {
            FirstIsItem = true;
            SetField (field, id);
            SetField (iTunes.FIELD_ENTITY, media);
        }
    }
}
