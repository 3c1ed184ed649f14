using UnityEngine;
using System;

// The ES2 types of Auto_generated_file.cs whose classes do not build yet; they join it when they do.

public class ES2UserType_AnimalSaveData : ES2Type
{
	public ES2UserType_AnimalSaveData() : base(typeof(AnimalSaveData)) {}

	/// <summary>
	/// Fields are written in a fixed order and the reader below takes them back in that same order
	/// with no names or tags, so adding, removing or reordering a field here without the matching
	/// change in Read shifts every later field and corrupts the whole animal record.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
        AnimalSaveData data = (AnimalSaveData)obj;
        writer.Write<AnimalType>(data.animalType);
        writer.Write<ScInt>(data.totalSmilePoint);
        writer.Write<string>(data.animalName);
        writer.Write<ScInt>(data.animalLevel);
        writer.Write<ScInt>(data.animalExp);
        writer.Write<ScFloat>(data.weight);
        writer.Write<ScFloat>(data.gagScore);
        writer.Write<ScFloat>(data.loveScore);
        writer.Write<ScFloat>(data.inventScore);
        writer.Write<AnimalRecord>(data.animalRecord);
        writer.Write<ScFloat>(data.petRemainTime);
        writer.Write<ScFloat>(data.remainSnackTime);
        writer.Write<DateTime>(data.lastMealTime);
        writer.Write<bool>(data.bSnackEat);
        writer.Write<ScInt>(data.currentSnackSetIndex);
        writer.Write<ScFloat>(data.petGuageAmount);
        writer.Write<ScInt>(data.remainExpTime);
        writer.Write<bool>(data.getLetterToday);
	}

	/// <summary>
	/// Builds a fresh object and fills it through the overload below, so both entry points share
	/// one field order.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
        AnimalSaveData data = new AnimalSaveData();
        Read(reader, data);
		return data;
	}

	/// <summary>
	/// Must read exactly as many fields, of the same types and in the same order, as Write
	/// produced. Any existing save holds the old sequence, so a field added here cannot be read
	/// from older files.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
        AnimalSaveData data = (AnimalSaveData)c;
        data.animalType = reader.Read<AnimalType>();
        data.totalSmilePoint = reader.Read<ScInt>();
        data.animalName = reader.Read<string>();
        data.animalLevel = reader.Read<ScInt>();
        data.animalExp = reader.Read<ScInt>();
        data.weight = reader.Read<ScFloat>();
        data.gagScore = reader.Read<ScFloat>();
        data.loveScore = reader.Read<ScFloat>();
        data.inventScore = reader.Read<ScFloat>();
        data.animalRecord = reader.Read<AnimalRecord>();
        data.petRemainTime = reader.Read<ScFloat>();
        data.remainSnackTime = reader.Read<ScFloat>();
        data.lastMealTime = reader.Read<DateTime>();
        // This field is read through ReadArray while Write stores it through Write<bool>, so the
        // two sides have to stay in agreement on whether it holds one value or a collection.
        data.bSnackEat = reader.ReadArray<bool>();
        data.currentSnackSetIndex = reader.Read<ScInt>();
        data.petGuageAmount = reader.Read<ScFloat>();
        data.remainExpTime = reader.Read<ScInt>();
        data.getLetterToday = reader.Read<bool>();
	}
}

/// <summary>
/// This manager is a scene object, so Read reuses an existing instance through GetOrCreate instead
/// of constructing one with new.
/// </summary>
public class ES2UserType_ContestManager : ES2Type
{
	public ES2UserType_ContestManager() : base(typeof(ContestManager)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        ContestManager data = (ContestManager)obj;
        writer.Write<bool>(data.loadContestPrefab);
        writer.Write<bool>(data.justFinishedContest);
        writer.Write<ContestType>(data.CurrentContest);
        writer.Write<ScInt>(data.CurrentContestLevel);
        writer.Write<ScInt>(data.CurrentContestResult);
        writer.Write<ScInt>(data.currentYear);
        writer.Write<SeasonType>(data.currentSeason);
        writer.Write<AnimalSaveData>(data.contestAnimalDatas);
        // The matching read uses Read2DArray, so this field is a two-dimensional table. Its
        // dimensions are part of the stored data and come back as saved, not as the current code
        // might size it.
        writer.Write<ContestResultData>(data.contestResultDataArray);
	}

	public override object Read(ES2Reader reader)
	{
        // GetOrCreate hands back the live instance when there is one, so loading overwrites the
        // current contest state in place instead of producing a detached copy.
        ContestManager data = ES2Type.GetOrCreate<ContestManager>();
    	Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        ContestManager data = (ContestManager)c;
        data.loadContestPrefab = reader.Read<bool>();
        data.justFinishedContest = reader.Read<bool>();
        data.CurrentContest = reader.Read<ContestType>();
        data.CurrentContestLevel = reader.Read<ScInt>();
        data.CurrentContestResult = reader.Read<ScInt>();
        data.currentYear = reader.Read<ScInt>();
        data.currentSeason = reader.Read<SeasonType>();
        // Read back as an array of animal records, each decoded by ES2UserType_AnimalSaveData, so
        // changes to that type's field order also break contest saves.
        data.contestAnimalDatas = reader.ReadArray<AnimalSaveData>();
        data.contestResultDataArray = reader.Read2DArray<ContestResultData>();
	}
}

public class ES2UserType_ContestResultData : ES2Type
{
	public ES2UserType_ContestResultData() : base(typeof(ContestResultData)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        ContestResultData data = (ContestResultData)obj;
        writer.Write<bool>(data.entered);
        writer.Write<ScInt>(data.bestScore);
        writer.Write<bool>(data.winBoss);
	}

	public override object Read(ES2Reader reader)
	{
        ContestResultData data = new ContestResultData();
        Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        ContestResultData data = (ContestResultData)c;
        data.entered = reader.Read<bool>();
        data.bestScore = reader.Read<ScInt>();
        data.winBoss = reader.Read<bool>();
	}
}

public class ES2UserType_CostumePartSaveData : ES2Type
{
	public ES2UserType_CostumePartSaveData() : base(typeof(CostumePartSaveData)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        CostumePartSaveData data = (CostumePartSaveData)obj;
        writer.Write<ScString>(data.partName);
        writer.Write<ScString>(data.colorCode);
	}

	public override object Read(ES2Reader reader)
	{
        CostumePartSaveData data = new CostumePartSaveData();
        Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        CostumePartSaveData data = (CostumePartSaveData)c;
        data.partName = reader.Read<ScString>();
        data.colorCode = reader.Read<ScString>();
	}
}

/// <summary>
/// Year and month are stored as plain ints beside the list of animals that graduated, and each
/// animal goes through the AnimalSaveData field order.
/// </summary>
public class ES2UserType_GraduationData : ES2Type
{
	public ES2UserType_GraduationData() : base(typeof(GraduationData)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        GraduationData data = (GraduationData)obj;
        writer.Write<int>(data.graduationYear);
        writer.Write<int>(data.graduationMonth);
        writer.Write<AnimalSaveData>(data.graduationAnimalDataList);
	}

	public override object Read(ES2Reader reader)
	{
        GraduationData data = new GraduationData();
        Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        GraduationData data = (GraduationData)c;
        data.graduationYear = reader.Read<int>();
        data.graduationMonth = reader.Read<int>();
        data.graduationAnimalDataList = reader.ReadList<AnimalSaveData>();
	}
}

/// <summary>
/// Another scene-owned manager: loading fills the existing instance found by GetOrCreate, replacing
/// its whole graduation list.
/// </summary>
public class ES2UserType_GraduationDataManager : ES2Type
{
	public ES2UserType_GraduationDataManager() : base(typeof(GraduationDataManager)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        GraduationDataManager data = (GraduationDataManager)obj;
        writer.Write<GraduationData>(data.graduationDataList);
	}

	public override object Read(ES2Reader reader)
	{
        GraduationDataManager data = ES2Type.GetOrCreate<GraduationDataManager>();
    	Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        GraduationDataManager data = (GraduationDataManager)c;
        data.graduationDataList = reader.ReadList<GraduationData>();
	}
}

/// <summary>
/// Only num and level are saved, and this type overrides just the single-argument Read. Filling an
/// already existing instance through the two-argument overload is not provided here.
/// </summary>
public class ES2UserType_Inventory_EnvObjectData : ES2Type
{
	public ES2UserType_Inventory_EnvObjectData() : base(typeof(Inventory_EnvObjectData)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        Inventory_EnvObjectData data = (Inventory_EnvObjectData)obj;
        writer.Write<ScInt>(data.num);
        writer.Write<ScInt>(data.level);
	}

	public override object Read(ES2Reader reader)
	{
        Inventory_EnvObjectData data = new Inventory_EnvObjectData();
        data.num = reader.Read<ScInt>();
        data.level = reader.Read<ScInt>();
		return data;
	}
}

/// <summary>
/// Only the kitchen level persists. Every other field of the live manager keeps whatever value it
/// had before loading.
/// </summary>
public class ES2UserType_KitchenManager : ES2Type
{
	public ES2UserType_KitchenManager() : base(typeof(KitchenManager)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        KitchenManager data = (KitchenManager)obj;
        writer.Write<ScInt>(data.kitchenLevel);
	}

	public override object Read(ES2Reader reader)
	{
        KitchenManager data = ES2Type.GetOrCreate<KitchenManager>();
    	Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        KitchenManager data = (KitchenManager)c;
        data.kitchenLevel = reader.Read<ScInt>();
	}
}

/// <summary>
/// Quest progress mixes ScInt and plain int fields, and the reader must use the same wrapper for
/// each. Reading an int where an ScInt was written, or the reverse, changes the byte layout.
/// </summary>
public class ES2UserType_MainQuestManager : ES2Type
{
	public ES2UserType_MainQuestManager() : base(typeof(MainQuestManager)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        MainQuestManager data = (MainQuestManager)obj;
        writer.Write<ScInt>(data.currentQuestIndex);
        writer.Write<int>(data.goalCount1);
        writer.Write<int>(data.remainTime);
        // Enum values such as MainQuestPhase are stored through their own registered ES2 type, so
        // that type's encoding has to stay stable for old saves to load.
        writer.Write<MainQuestPhase>(data.questPhase);
        writer.Write<bool>(data.playedOpenEventDialog);
        writer.Write<bool>(data.playedOpenAfterFunc);
        writer.Write<bool>(data.playedAchievedAfterFunc);
        writer.Write<bool>(data.isFirstOpen);
	}

	public override object Read(ES2Reader reader)
	{
        MainQuestManager data = ES2Type.GetOrCreate<MainQuestManager>();
    	Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        MainQuestManager data = (MainQuestManager)c;
        data.currentQuestIndex = reader.Read<ScInt>();
        data.goalCount1 = reader.Read<int>();
        data.remainTime = reader.Read<int>();
        data.questPhase = reader.Read<MainQuestPhase>();
        data.playedOpenEventDialog = reader.Read<bool>();
        data.playedOpenAfterFunc = reader.Read<bool>();
        data.playedAchievedAfterFunc = reader.Read<bool>();
        data.isFirstOpen = reader.Read<bool>();
	}
}

public class ES2UserType_MenuOpenData : ES2Type
{
	public ES2UserType_MenuOpenData() : base(typeof(MenuOpenData)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        MenuOpenData data = (MenuOpenData)obj;
        writer.Write<bool>(data.isLocked);
        writer.Write<bool>(data.isFirstOpen);
	}

	public override object Read(ES2Reader reader)
	{
        MenuOpenData data = new MenuOpenData();
        Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        MenuOpenData data = (MenuOpenData)c;
        data.isLocked = reader.Read<bool>();
        data.isFirstOpen = reader.Read<bool>();
	}
}

/// <summary>
/// Saves the music box level and the selected track name. Loading writes both into the live manager
/// returned by GetOrCreate.
/// </summary>
public class ES2UserType_MusicBoxManager : ES2Type
{
	public ES2UserType_MusicBoxManager() : base(typeof(MusicBoxManager)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        MusicBoxManager data = (MusicBoxManager)obj;
        writer.Write<ScInt>(data.musicBoxLevel);
        writer.Write<string>(data.selectedMusic);
	}

	public override object Read(ES2Reader reader)
	{
        MusicBoxManager data = ES2Type.GetOrCreate<MusicBoxManager>();
    	Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        MusicBoxManager data = (MusicBoxManager)c;
        data.musicBoxLevel = reader.Read<ScInt>();
        data.selectedMusic = reader.Read<string>();
	}
}

public class ES2UserType_ContestRecord : ES2Type
{
	public ES2UserType_ContestRecord() : base(typeof(ContestRecord)) {}

	public override void Write(object obj, ES2Writer writer)
	{
        ContestRecord data = (ContestRecord)obj;
        writer.Write<ContestType>(data.contestType);
        writer.Write<ScInt>(data.contestLevel);
        writer.Write<ScInt>(data.record);
	}

	public override object Read(ES2Reader reader)
	{
        ContestRecord data = new ContestRecord();
        Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
        ContestRecord data = (ContestRecord)c;
        data.contestType = reader.Read<ContestType>();
        data.contestLevel = reader.Read<ScInt>();
        data.record = reader.Read<ScInt>();
	}
}
