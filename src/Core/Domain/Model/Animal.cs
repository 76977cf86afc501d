/*
 * An animal row for SQLite, keyed by AnimalKey.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
	public class Animal
	{
		[PrimaryKey]
		public int AnimalKey { get; set; }
		public string AnimalGroupBPNumber { get; set; }
		public string BirthId { get; set; }
		public int? ManagementNumber { get; set; }
		public string Name { get; set; }
		public DateTime DateOfBirth { get; set; }
		public Sex Sex { get; set; }

		/// <summary>
		/// The [Ignore] properties are not columns, so a row read from the table leaves them null
		/// until they are assigned.
		/// </summary>
		[Ignore]
		public AnimalCharacteristics Characteristics { get; set; }
		[Ignore]
		public HerdTestInfo HerdTestInfo { get; set; }
		[Ignore]
		public List<Calving> Calvings { get; set; }
		[Ignore]
		public List<Mating> Matings { get; set; }
		[Ignore]
		public List<Treatment> Treatments { get; set; }
		
	}
}
