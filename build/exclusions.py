#!/usr/bin/env python3
"""Keeps build/exclude.txt: the first-commit files that do not compile yet.

  python3 build/exclusions.py          build; add each first-commit file that has an error; repeat until clean
  python3 build/exclusions.py --fresh  start again from an empty list (after gaps are filled)
Files that are not in the first commit (new code) are never listed: their errors are printed and the run stops.
"""
import os, re, subprocess, sys

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
listfile = os.path.join(root, "build", "exclude.txt")
first = set(subprocess.run(["git", "ls-tree", "-r", "--name-only", "48a0429"], cwd=root,
                           capture_output=True, text=True, check=True).stdout.split())
err = re.compile(r"^\s*(/[^(]+?)\(\d+,\d+\): error (\w+): (.*?) \[")

def load():
    if not os.path.exists(listfile):
        return []
    return [l.strip() for l in open(listfile) if l.strip()]

def save(lines):
    with open(listfile, "w") as f:
        f.write("".join(l + "\n" for l in sorted(set(lines))))

if "--fresh" in sys.argv:
    save([])
excluded = load()
while True:
    out = subprocess.run(["dotnet", "build", "build/Rensaren.sln", "-nologo", "-v:q", "-clp:NoSummary",
                          "-p:TreatWarningsAsErrors=false", "-nowarn:CS0105"], cwd=root,
                         capture_output=True, text=True).stdout
    bad, new_errors, other = set(), [], []
    for line in out.splitlines():
        m = err.match(line)
        if not m:
            if " error " in line:
                other.append(line)
            continue
        rel = os.path.relpath(m.group(1), root)
        if rel in first:
            bad.add(rel)
        else:
            new_errors.append(line)
    if new_errors or (other and not bad):
        print("\n".join(sorted(set(new_errors + other))[:200]))
        print("errors outside the first commit's files: fix them first")
        sys.exit(1)
    if not bad:
        break
    excluded += sorted(bad)
    save(excluded)
    print(f"excluded {len(bad)} more, {len(set(excluded))} in all", flush=True)
n = len(first) - len(set(excluded) & first)
print(f"clean: {n} of {len(first)} first-commit files compile")
