/*
 * Plain data classes, nested in HotlineAnfrage, that hold one request: a Person with name, email
 * and language, and a list of Room entries. Each Room has its own arrival and departure, an adult
 * count, and a child count with up to ten ages. None of these classes has logic, so checks such as
 * matching Count to the filled ages belong to the code that reads them.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class HotlineAnfrage
    {
        public class HotlineCleoRequest
        {
            public Person Person { get; set; }

            public List<Room> Rooms { get; set; }
        }

        public class Room
        {
            public TimeSpan TimeSpan { get; set; }
            public Adults Adults { get; set; }
            public Children Children { get; set; }
        }

        /// <summary>
        /// Inside HotlineAnfrage this nested class hides System.TimeSpan, so the name TimeSpan here
        /// means these two dates, not a duration.
        /// </summary>
        public class TimeSpan
        {
            public DateTime Departure { get; set; }

            public DateTime Arrival { get; set; }
        }

        public class Person
        {
            public string Salutation { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string Email { get; set; }

            public string Language { get; set; }
        }

        public class Adults
        {
            public int Count { get; set; }
        }

        public class Children
        {
            public int Count { get; set; }

            public int Age1 { get; set; }

            public int Age2 { get; set; }

            public int Age3 { get; set; }

            public int Age4 { get; set; }

            public int Age5 { get; set; }

            public int Age6 { get; set; }

            public int Age7 { get; set; }

            public int Age8 { get; set; }

            public int Age9 { get; set; }

            public int Age10 { get; set; }
        }
    }
}
