/*
 * IShape is implemented by two concrete classes and one abstract one, and IUnused only by an
 * abstract one. The test expects Program's ContainsDefaultConstructor to keep just Square and
 * Circle.
 */
using ReflectionLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace GameStateApprobator.Tests
{
    public interface IShape
    {
    }

    public abstract class AbstractShape : IShape
    {
    }

    public class Square : IShape
    {
    }

    public class Circle : IShape
    {
    }

    public interface IUnused
    {
    }

    public abstract class AbstractUnused : IUnused
    {
    }

    [Collection("Console")]
    public class TypeGetterTests
    {
        [Fact]
        public void SeveralTypesAskUntilAValidIndexAndNoneGivesNull()
        {
            Console.SetOut(new StringWriter());
            // Scripted answers: with two candidates, "abc" and "2" are refused, so the chooser
            // runs three times and "1" picks the second.
            Console.SetIn(new StringReader("abc\n2\n1\n"));
            ChooseTypeCallback inputInteger = ProgramTests.ProgramMethod<ChooseTypeCallback>("InputInteger");
            List<Type> offered = null;
            int asked = 0;
            TypeGetter getter = new TypeGetter(
                (Type sourceType, List<Type> list, out object output) =>
                {
                    asked++;
                    offered = list;
                    inputInteger(sourceType, list, out output);
                },
                ProgramTests.ProgramMethod<Func<Type, bool>>("ContainsDefaultConstructor"));

            getter.AddType(typeof(IShape));
            getter.AddType(typeof(IUnused));
            getter.Process(typeof(TypeGetterTests).Assembly);

            Assert.Equal(3, asked);
            Assert.Equal(2, offered.Count);
            // offered[1] is the type picked by index 1, whatever order GetTypes returned.
            Assert.IsType(offered[1], getter.CreateInstance<IShape>());
            Assert.Null(getter.CreateInstance<IUnused>());
        }
    }
}
