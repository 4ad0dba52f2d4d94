/*
 * A minimal id-and-name model with an empty constructor.
 */
namespace IM_API.Dtos
{
    public class TestDto
    {
        public int Id { get; set; }
        public string Name { get; set; }

            public TestDto()
        {
        }
    }
}
